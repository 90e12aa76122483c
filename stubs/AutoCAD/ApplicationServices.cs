// Stand-in for AutoCAD, a host program that can't be had here: the drawings that the plug-in
// sends commands to. There is one open drawing, or none once it is set to null; a command sent to
// it is written to the console.
using System;

namespace Autodesk.AutoCAD.ApplicationServices
{
    /// <summary>
    /// An open drawing
    /// </summary>
    public class Document
    {
        /// <summary>
        /// Queues a command line on the drawing; here it is written to the console
        /// </summary>
        public void SendStringToExecute(string command, bool activate, bool wrapUpInactiveDoc, bool echoCommand)
        {
            Console.WriteLine("Command: " + command);
        }
    }

    /// <summary>
    /// The open drawings
    /// </summary>
    public class DocumentCollection
    {
        public Document MdiActiveDocument { get; set; } = new Document();
    }
}

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
    }
}

namespace Autodesk.AutoCAD.Runtime
{
    /// <summary>
    /// Names the command that runs the method
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        public string GlobalName { get; }
    }
}

namespace Autodesk.Windows
{
    /// <summary>
    /// A ribbon item that runs a command
    /// </summary>
    public class RibbonCommandItem
    {
        public string Name { get; set; }

        public object CommandParameter { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
    }
}
