using Autodesk.AutoCAD.Runtime;

namespace Brarania.AddinApplication
{
    /// <summary>
    /// AutoCAD commands of the Brarania plugin
    /// </summary>
    public class BraraniaCommands
    {
        private static BraraniaPalette palette = new BraraniaPalette();

        [CommandMethod("BRARANIA")]
        public void ShowPalette()
        {
            palette.Show(BraraniaPalette.Tabs.Hoods);
        }
    }
}
