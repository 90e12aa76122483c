// Stand-in for AutoCAD, a host program that can't be had here: a palette set, the dockable window
// that holds the plug-in's tabs. It keeps its tabs; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace Autodesk.AutoCAD.Windows
{
    [Flags]
    public enum DockSides
    {
        None = 0,
        Left = 1,
        Right = 2
    }

    public class PaletteActivatedEventArgs : EventArgs
    {
    }

    public class PaletteSet
    {
        private readonly List<Visual> palettes = new List<Visual>();

        public PaletteSet(string name)
        {
        }

        public event EventHandler<PaletteActivatedEventArgs> PaletteActivated;

        public System.Drawing.Size Size { get; set; }

        public DockSides DockEnabled { get; set; }

        public DockSides Dock { get; set; }

        public bool Visible { get; set; }

        public bool KeepFocus { get; set; }

        public int Count
        {
            get { return palettes.Count; }
        }

        public void AddVisual(string name, Visual control)
        {
            palettes.Add(control);
        }

        /// <summary>
        /// Brings the tab at the index to the front
        /// </summary>
        public void Activate(int index)
        {
            PaletteActivated?.Invoke(this, new PaletteActivatedEventArgs());
        }
    }
}
