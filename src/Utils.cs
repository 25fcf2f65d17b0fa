/*
 * Starts a console program without the shell or a window, waits for it to finish and returns
 * everything it wrote to standard output as one string.
 */
using System.Windows.Forms;

namespace DaldaDor
{
    static class Utils
    {
        
        /// <summary>
        /// Ruleaza o comanda din consola si intoarce rezultatul
        /// </summary>
        public static string Run_Console_Program(string ApplicationToStart,  string Arguments)
        {            
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            string retVal = "";
            try
            {
                process.StartInfo.FileName = ApplicationToStart;                
                process.StartInfo.Arguments = Arguments;
                process.StartInfo.CreateNoWindow = true;
                process.Start();
                // Output is read to the end before WaitForExit, so a child that fills the output
                // pipe cannot block forever waiting for a reader.
                retVal = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // When the program cannot be started, a warning box shows the error and the
                // program name, and the method returns the empty string.
                MessageBox.Show(ex.Message + "\n\n" + ApplicationToStart, "Error Detected",MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            process.Close();
            return retVal;
        }

 
    }
}
