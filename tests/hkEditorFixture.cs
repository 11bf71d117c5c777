/*
 * Gives each test a freshly shown main window whose selected object is taken as the root blend,
 * and closes the window afterwards. Tests in the assembly run one at a time, since they share the
 * static hkDataStore and hkUndoSystem state and the window's message loop. The helpers find
 * controls by name anywhere in the window, press buttons and pump pending messages, call protected
 * event methods by reflection, and answer modal dialogs from a timer.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanroRen.Tests
{
    /// <summary>
    /// Opens the main window as the start does and reaches its controls by name.
    /// </summary>
    public class hkEditorFixture : IDisposable
    {
        protected hkMainForm m_form;
        protected hkBlend m_root;

        public hkEditorFixture()
        {
            m_form = new hkMainForm();
            m_form.Show();
            // Pumps pending messages so that startup work queued on the message loop runs before
            // the selected object is read as the root.
            Application.DoEvents();
            m_root = (hkBlend)hkDataStore.SelectedObject;
        }

        public void Dispose()
        {
            m_form.Close();
            m_form.Dispose();
        }

        protected T Find<T>(string name) where T : Control
        {
            // Searches child controls at any depth and takes the first match; an unknown name
            // throws on the empty result.
            return (T)m_form.Controls.Find(name, true)[0];
        }

        protected CustomControls.hkDataGridView Grid
        {
            get { return Find<CustomControls.hkDataGridView>("TheGrid"); }
        }

        protected hkBlend Edited
        {
            get { return (hkBlend)hkDataStore.SelectedObject; }
        }

        protected string LastUndo
        {
            get { return hkUndoSystem.History.Last(); }
        }

        protected void Click(string name)
        {
            Find<Button>(name).PerformClick();
            Application.DoEvents();
        }

        protected static void Raise(Control c, string method, EventArgs e)
        {
            // Looks up the non-public instance method, such as OnDragDrop, on the control's
            // runtime type and invokes it with the single event argument.
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
        }

        protected void Commit(ComboBox combo, int index)
        {
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the commit
            // is raised by hand as a user's pick would raise it.
            combo.SelectedIndex = index;
            Raise(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
        }

        /// <summary>
        /// Adds count new blend children to the root through the Add Blend Node button.
        /// </summary>
        protected void AddBlends(int count)
        {
            for (int i = 0; i < count; i++)
                Click("addBlendButton");
        }

        protected void SelectRow(int row)
        {
            Grid.CurrentCell = Grid[0, row];
        }

        /// <summary>
        /// Answers the next dialog other than the main window from a timer, as the user would.
        /// </summary>
        protected void Answer(Action<Form> act)
        {
            // Polls every 50 ms on the UI thread; a modal dialog's message loop keeps the timer
            // ticking, and the timer stops at the first visible form other than the main window.
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != m_form && f.Visible);
                if (dialog == null)
                    return;
                timer.Stop();
                act(dialog);
            };
            timer.Start();
        }

        protected static void Press(Form dialog, string text)
        {
            // Searches only the dialog's top-level controls and compares button text with
            // ampersands removed, so &OK matches OK.
            dialog.Controls.Cast<Control>().OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }
    }
}
