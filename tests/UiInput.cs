using System;
using System.Threading;
using System.Windows.Forms;

namespace WinMaster.Tests
{
    /// <summary>
    /// Answers the dialogs a handler opens as a user does: each time another form opens, the next
    /// input is typed into it with xdotool ("text\n" types text then Return, "key:Tab Return"
    /// presses keys), or Close closes it; "FormType|..." waits for a form of that type.
    /// </summary>
    public static class UiInput
    {
        public const string Close = "close";

        public static void Run(Action action, params string[] inputs)
        {
            int openForms = Application.OpenForms.Count;
            Thread typist = new Thread(() =>
            {
                foreach (string entry in inputs)
                {
                    // "FormType|input" waits until a form of that type is the newest one
                    string[] parts = entry.Split(new[] { '|' }, 2);
                    string input = parts[parts.Length - 1];
                    DateTime until = DateTime.Now.AddSeconds(20);
                    while ((Application.OpenForms.Count <= openForms || (parts.Length == 2 && NewestForm()?.GetType().Name != parts[0])) && DateTime.Now < until)
                        Thread.Sleep(100);
                    Thread.Sleep(700);
                    Form dialog = NewestForm();
                    // with no window manager the keys go to the window under the pointer
                    Xdotool("mousemove " + (dialog.Left + dialog.Width / 2) + " " + (dialog.Top + dialog.Height / 2));
                    if (input == Close)
                        dialog.BeginInvoke(new Action(dialog.Close));
                    else if (input.StartsWith("key:"))
                        Xdotool("key " + input.Substring(4));
                    else
                    {
                        Xdotool("type --delay 5 \"" + input.TrimEnd('\n') + "\"");
                        if (input.EndsWith("\n"))
                            Xdotool("key Return");
                    }
                    Thread.Sleep(700);
                }
            });
            typist.IsBackground = true;
            typist.Start();
            action();
            typist.Join(30000);
            Application.DoEvents();
        }

        private static Form NewestForm()
        {
            try { return Application.OpenForms[Application.OpenForms.Count - 1]; }
            catch (ArgumentOutOfRangeException) { return null; }
        }

        private static void Xdotool(string arguments)
        {
            using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", arguments) { UseShellExecute = false }))
            {
                process.WaitForExit();
            }
        }
    }
}
