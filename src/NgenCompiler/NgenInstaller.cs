/*
 * Installer, flagged for discovery by RunInstaller, that runs the base install and then calls
 * ngen.exe from the current runtime's directory to compile the installed assembly to native
 * images.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace NgenCompiler
{
    [RunInstaller(true)]
    public class NgenInstaller : Installer
    {
        private System.ComponentModel.IContainer components = null;

        public NgenInstaller()
        {
            InitializeComponent();
        }

        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);

            string runtimeDir =
                RuntimeEnvironment.GetRuntimeDirectory();

            string ngenPath = Path.Combine(runtimeDir, "ngen.exe");

            Process p = new Process();
            p.StartInfo.FileName = ngenPath;

            // The installer context supplies "assemblypath", the path of the assembly being
            // installed. It is quoted because the path may contain spaces.
            string assemblyPath = Context.Parameters["assemblypath"];
            p.StartInfo.Arguments =
                "install \"" + assemblyPath + "\"";

            p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            p.Start();
            // The installer waits up to ten seconds for ngen. If ngen is still running after that,
            // installation continues, and Dispose releases only the process handle.
            p.WaitForExit(10000);
            p.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
