using System;

namespace BoF4Viewer {
    static class Program {
        [STAThread]
        static void Main(string[] args) {
        }
    }
}
