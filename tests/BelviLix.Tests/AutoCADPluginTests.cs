/*
 * Checks the AutoCAD side: which ribbon items the command handler accepts, what it sends to the
 * active drawing, and the staff check of the palette. Console output and the active drawing are
 * shared state, so each test puts them back in a finally block.
 */
using System;
using System.IO;
using Autodesk.Windows;
using BelviLix.Plugins.AutoCAD;
using Brarania.AddinApplication;
using Microsoft.Win32;
using Xunit;

namespace BelviLix.Tests
{
    public class AutoCADPluginTests
    {
        [Fact]
        public void ANamedRibbonButtonSendsItsCommandToTheActiveDrawing()
        {
            var drawings = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager;
            var drawing = drawings.MdiActiveDocument;
            var handler = new AutoCADCommandHandler();
            var button = new RibbonButton { Name = "Brarania", CommandParameter = "BRARANIA" };
            var console = Console.Out;
            var sent = new StringWriter();

            // A RibbonButton with a Name and a CommandParameter is accepted.
            Assert.True(handler.CanExecute(button));
            Console.SetOut(sent);
            try
            {
                handler.Execute(button);
                // With no active drawing, the second Execute must send nothing.
                drawings.MdiActiveDocument = null;
                handler.Execute(button);
            }
            finally
            {
                Console.SetOut(console);
                drawings.MdiActiveDocument = drawing;
            }

            // Exactly one line is expected, so the call without a drawing wrote nothing. The
            // command carries a trailing space.
            Assert.Equal("Command: BRARANIA " + Environment.NewLine, sent.ToString());
            // Rejected cases: a button without a name, a command item that is not a RibbonButton,
            // and null.
            Assert.False(handler.CanExecute(new RibbonButton { CommandParameter = "BRARANIA" }));
            Assert.False(handler.CanExecute(new RibbonCommandItem { Name = "Brarania", CommandParameter = "BRARANIA" }));
            Assert.False(handler.CanExecute(null));
        }

        [Fact]
        public void AUserWhoIsNotStaffIsNotBraraniasStaff()
        {
            const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\Brarania\Brarania BelviLix plugin";
            var palette = new BraraniaPalette();

            Assert.False(palette.IsUserBraraniasStaff());

            // A UserType of "100000001" must still not count as staff.
            Registry.SetValue(key, "UserType", "100000001");
            try
            {
                Assert.False(palette.IsUserBraraniasStaff());
            }
            finally
            {
                // Removes the value so later runs start without it, as the first assertion
                // expects.
                Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Brarania\Brarania BelviLix plugin", true).DeleteValue("UserType");
            }
        }
    }
}
