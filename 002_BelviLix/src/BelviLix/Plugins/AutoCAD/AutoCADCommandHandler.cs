using Autodesk.AutoCAD.Windows;
using System;
using Autodesk.AutoCAD.ApplicationServices;
using System.Windows.Input;
using System.Windows;
using Brarania.Application.ViewModels;

namespace BelviLix.Plugins.AutoCAD
{
    public class AutoCADCommandHandler : ICommand
    {
        //
        // Summary:
        //     Defines the method that determines whether the command can execute in its current
        //     state.
        //
        // Parameters:
        //   parameter:
        //     Data used by the command. If the command does not require data to be passed, this
        //     object can be set to null.
        //
        // Returns:
        //     True if this command can be executed; otherwise, false.
        public bool CanExecute(object parameter)
        {
            // Only ribbon buttons with a non-empty Name are accepted, so Execute is reached for
            // named buttons only.
            return (parameter is Autodesk.Windows.RibbonButton) && !string.IsNullOrEmpty((parameter as Autodesk.Windows.RibbonButton).Name);
        }
        //
        // Summary:
        //     Occurs when changes occur that affect whether the command should execute.
        public event EventHandler CanExecuteChanged
        {
            // The accessors are empty, so handlers are never stored and WPF never re-queries
            // CanExecute; the result is fixed for each button.
            add
            {
            }
            remove
            {
            }
        }
        //
        // Summary:
        //     Defines the method to be called when the command is invoked.
        //
        // Parameters:
        //   parameter:
        //     Data used by the command. If the command does not require data to be passed, this
        //     object can be set to null.
        public void Execute(object parameter)
        {
            Document acDoc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            if (acDoc != null && parameter is Autodesk.Windows.RibbonButton)
            {
                Autodesk.Windows.RibbonButton commandButton = parameter as Autodesk.Windows.RibbonButton;
                // The trailing space acts as Enter so the command runs immediately. The string is
                // queued on the active document, which is activated, and is not echoed.
                acDoc.SendStringToExecute(commandButton.CommandParameter + " ", true, false, false);
            }

        }
    }

}
