/*
 * Command that closes whatever Window is passed as its parameter. It always reports itself
 * executable and never raises CanExecuteChanged. Any other parameter, including null, makes it do
 * nothing.
 */
using System;
using System.Windows.Input;

namespace App.Notes
{
    public sealed class CloseWindowCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            try
            {
                System.Windows.Window window =
                    parameter as System.Windows.Window;
                if (window != null)
                {
                    window.Close();
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
