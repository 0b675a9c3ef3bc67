/*
 * Lets a COM host drive an employee category WPF window, using a connection built from the object
 * it assigns to us. The host sets us first, because Activate and ActivateForDx return failure
 * while Connection is null. ActivateForDx keeps its window in Window, and SetCurrent, Clear,
 * CheckSave and SaveData then act on that window. The methods that return a bool or a handle catch
 * exceptions, show the message and return false or IntPtr.Zero instead of throwing to the caller.
 * An assembly resolver registered by the constructor loads missing dependencies from this
 * assembly's folder.
 */
using Mosoft.Interop.UniV3.UserConnections;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace CTimEmployeeCategoryLib
{
    [ComVisible(true)]
    [Guid("9FA51C16-AA6E-4669-9673-E1B6C1654F6C")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class GenerateWindow
    {
        /// <summary>
        /// Assigned only by ActivateForDx and null until then, so CheckSave and SaveData called
        /// earlier throw inside their try and return false after showing the message.
        /// </summary>
        Mosoft.Timereg.Employee.Category.GUI.MainWindow Window;

        IUniClientConnection Connection { get; set; }

        /// <summary>
        /// Starts at 0, which SetCurrent uses to skip repeated requests for the same number.
        /// </summary>
        private int EmployeeNumber { get; set; }

        public dynamic us
        {
            get { return Connection.US; }
            // Assigning us replaces Connection, but a window that is already open keeps the
            // connection it was built with.
            set { this.Connection = ConnectionHelper.CreateUniClientConnectionFromUS(value); }
        }

        public GenerateWindow()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
        }

        /// <summary>
        /// The handler is static, so the AppDomain event does not hold this instance alive and this
        /// finalizer can remove the subscription that the constructor added.
        /// </summary>
        ~GenerateWindow()
        {
            System.AppDomain.CurrentDomain.AssemblyResolve -= CurrentDomain_AssemblyResolve;
        }

        private static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, System.ResolveEventArgs args)
        {
            string folderPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string assemblyPath = System.IO.Path.Combine(folderPath, new System.Reflection.AssemblyName(args.Name).Name + ".dll");


            try
            {
                return Assembly.LoadFrom(assemblyPath);
            }
            catch (System.Exception)
            {
                // Returning null leaves the load failure to the runtime's normal handling instead
                // of throwing from the event.
                return null;
            }
        }

        public bool CheckSave()
        {
            try
            {
                if (Window.BoolGridEdited)
                {
                    var result = System.Windows.Forms.MessageBox.Show("Ønsker du å lagre endringene?", "Lagre endringer", System.Windows.Forms.MessageBoxButtons.YesNo);
                    // Yes saves and falls through to true, and No returns false.
                    if (result == System.Windows.Forms.DialogResult.Yes)
                        Window.Save();
                    else if (result == System.Windows.Forms.DialogResult.No)
                        return false;
                }
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show("Check save: " + exception.Message);
                return false;
            }
            // True also when nothing was edited.
            return true;
        }

        public bool SaveData(int currentNo)
        {
            // Number 0 means no current employee, so nothing is saved and the call still reports
            // success.
            if (currentNo == 0) return true;

            try
            {
                Window.Save();
                return true;
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show("Save data: " + exception.Message);
                return false;
            }

        }

        public bool SetCurrent(int no)
        {
            // Because EmployeeNumber starts at 0, SetCurrent(0) before any window exists returns
            // true without touching Window.
            if (EmployeeNumber == no)
                return true;
            try
            {
                Window.SetCurrent(no);
                // Updated only after the window accepts the number, so a failed switch keeps the
                // previous number.
                EmployeeNumber = no;
                return true;
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show("Set project number: " + exception.Message + (exception.InnerException != null ? exception.InnerException.Message : string.Empty));
            }
            return false;
        }

        public bool Clear()
        {
            try
            {
                // SetCurrent catches its own exceptions, so a failure here normally comes back as
                // false.
                return SetCurrent(0);
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show("Clear: " + exception.Message);
                return false;
            }
        }

        public bool Activate(int empNo)
        {
            try
            {
                if (Connection == null)
                    return false;

                // This modal dialog is separate from Window, and neither Window nor EmployeeNumber
                // is changed by it.
                var dialog = new Mosoft.Timereg.Employee.Category.GUI.MainWindow(Connection);
                dialog.SetCurrent(empNo);
                // Blocks until the user closes the dialog.
                dialog.ShowDialog();
                return true;
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show("Activate: " + exception.Message);
                return false;
            }
        }

        public IntPtr ActivateForDx()
        {
            try
            {
                if (Connection == null)
                    return IntPtr.Zero;

                // Each call creates a new window and replaces the reference to the previous one.
                Window = new Mosoft.Timereg.Employee.Category.GUI.MainWindow(Connection);
                Window.Show();

                var windowInteropHelper = new WindowInteropHelper(Window);

                // Returns the native window handle so the host can work with the WPF window as a
                // Win32 window.
                return windowInteropHelper.EnsureHandle();
            }
            catch (System.Exception exception)
            {
                System.Windows.MessageBox.Show("Activate for dx: " + exception.Message);
            }

            return IntPtr.Zero;
        }
    }
}
