/*
 * Test helpers that drive WinForms screens the way a user would. Run executes a test body on its
 * own STA thread and disposes every open form afterwards. Inside that body, Open shows a form, and
 * Field, Get and Call reach private controls and handlers by reflection. Answering runs an action
 * while a timer answers the modal windows it raises. The timer ticks only while this thread pumps
 * messages, so Answering and Open belong inside the body passed to Run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace seltanix.Tests
{
    /// <summary>
    /// 在界面线程上运行测试，并像用户一样回答消息框和对话框
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Covers private and public, instance and static members, so Field and Call can reach
        /// designer-generated controls and event handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static void Run(Action body)
        {
            // Set on the worker thread and read only after Join returns, so the test thread sees
            // the body's failure.
            Exception error = null;
            Thread t = new Thread(() =>
            {
                try
                {
                    body();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    // Copies the collection first, since disposing a form removes it from
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form f in new List<Form>(OpenForms()))
                    {
                        f.Dispose();
                    }
                }
            });
            // WinForms controls and common dialogs need a single-threaded apartment.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // A body stuck for three minutes, for example on an unanswered modal dialog, fails the
            // test instead of hanging it.
            Assert.True(t.Join(TimeSpan.FromMinutes(3)), "界面线程超时");
            if (error != null)
            {
                // Rethrows the body's exception with its original stack trace, so assertion
                // failures point into the test.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        public static List<Form> OpenForms()
        {
            List<Form> forms = new List<Form>();
            foreach (Form f in Application.OpenForms)
            {
                forms.Add(f);
            }
            return forms;
        }

        /// <summary>
        /// 运行 action；其间弹出的消息框按 answer（Yes/OK 或 No）回答，其他模态窗口交给 onDialog。返回消息框的文字
        /// </summary>
        public static List<string> Answering(Action action, Action<Form> onDialog = null, DialogResult answer = DialogResult.Yes)
        {
            List<string> messages = new List<string>();
            HashSet<Form> seen = new HashSet<Form>();
            // A WinForms timer ticks on this thread, so it only runs while action is inside a
            // nested message loop such as ShowDialog or MessageBox.Show.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in OpenForms())
                {
                    // Each modal form is handled once; without seen, a box still open on the next
                    // 50 ms tick would be clicked again.
                    if (!f.Modal || !f.Visible || seen.Contains(f))
                    {
                        continue;
                    }
                    seen.Add(f);
                    Form dialog = f;
                    // Message boxes are recognised by type name and read through their private
                    // fields, so this depends on those exact field names.
                    if (f.GetType().Name == "MessageBoxForm")
                    {
                        messages.Add((string)Field(f, "msgbox_text"));
                        MessageBoxButtons buttons = (MessageBoxButtons)Field(f, "msgbox_buttons");
                        // Only a Yes/No box honours answer: No clicks NoClick and anything else
                        // YesClick. Every other button layout gets OkClick.
                        string click = buttons == MessageBoxButtons.YesNo ? (answer == DialogResult.No ? "NoClick" : "YesClick") : "OkClick";
                        // BeginInvoke lets the tick handler return before the box closes and its
                        // modal loop ends.
                        f.BeginInvoke(new Action(() => Call(dialog, click, null, EventArgs.Empty)));
                    }
                    else if (onDialog != null)
                    {
                        f.BeginInvoke(new Action(() => onDialog(dialog)));
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            // Texts are in the order the boxes appeared, so Last() is the final message.
            return messages;
        }

        /// <summary>
        /// 窗体中所有表格单元格的文字（看打印预览、导出窗口显示了什么）
        /// </summary>
        public static List<string> CellTexts(Control parent)
        {
            List<string> texts = new List<string>();
            foreach (Control c in parent.Controls)
            {
                DataGridView g = c as DataGridView;
                if (g != null)
                {
                    foreach (DataGridViewRow r in g.Rows)
                    {
                        foreach (DataGridViewCell cell in r.Cells)
                        {
                            // Convert.ToString turns a null cell into an empty string.
                            texts.Add(Convert.ToString(cell.Value));
                        }
                    }
                }
                // Recurses into every child, grids included, so grids nested in panels or tabs are
                // found too.
                texts.AddRange(CellTexts(c));
            }
            return texts;
        }

        public static object Field(object o, string name)
        {
            // Walks up the base types because private fields declared in a base class are not
            // returned for the derived type.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null)
                {
                    return f.GetValue(o);
                }
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static T Get<T>(object o, string name)
        {
            return (T)Field(o, name);
        }

        /// <summary>
        /// 调用窗体的私有方法（按钮、菜单的事件处理等），不带参数时传 (null, EventArgs.Empty)
        /// </summary>
        public static object Call(object o, string name, params object[] args)
        {
            // Event handlers take (sender, EventArgs), so a call with no arguments supplies null
            // and EventArgs.Empty.
            if (args.Length == 0)
            {
                args = new object[] { null, EventArgs.Empty };
            }
            try
            {
                // GetMethod returns null when no method has that name, which turns into a
                // NullReferenceException here.
                return o.GetType().GetMethod(name, Any).Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwraps the reflection wrapper so the handler's own exception reaches the test;
                // the following throw never runs and only ends the catch block.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// 创建并显示窗体（触发 Load）
        /// </summary>
        public static T Open<T>() where T : Form, new()
        {
            T f = new T();
            f.Show();
            // Lets the messages queued by showing the form run before the test inspects its
            // controls.
            Application.DoEvents();
            return f;
        }
    }
}
