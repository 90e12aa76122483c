/*
 * Builds one shared AutoCAD palette set whose tabs are WPF views bound to the view models held by
 * this instance, and shows it at a requested tab. Show reads a user type from the registry to
 * decide which tab may open, creates the palette through InitializePalette on first use, then
 * makes it visible and activates the tab. The palette set sits in a static field, so it is created
 * once per process and shared by all instances. Its tabs use the view models of whichever instance
 * first triggered creation. Users without the staff value get only the Import tab.
 */
using System;
using Autodesk.AutoCAD.Windows;
using System.Drawing;
using System.Windows.Media;
using BraraniaUI;
using System.Windows;
using Microsoft.Win32;
using Brarania.Application.ViewModels;
using Brarania.BusinessLayerEntities;

namespace Brarania.AddinApplication
{
    public class BraraniaPalette
    {
        /// <summary>
        /// Currently active instance of the palette
        /// </summary>
        private static PaletteSet paletteSet;

        /// <summary>
        /// Each instance creates its view models eagerly. The two device models differ only in the
        /// air side passed to them.
        /// </summary>
        private HoodViewModel hoodVM = new HoodViewModel();
        private DeviceViewModel supplyDeviceVM = new DeviceViewModel(eAirSide.Supply);
        private DeviceViewModel extractDeviceVM = new DeviceViewModel(eAirSide.Extract);
        private ElectricProductViewModel electricProductVM = new ElectricProductViewModel();
        private OtherPartViewModel otherPartVM = new OtherPartViewModel();

        /// <summary>
        /// viewmodel for the hood tab
        /// </summary>
        public HoodViewModel HoodVM
        {
            get
            {
                return hoodVM;
            }

            private set
            {
                hoodVM = value;
            }
        }

        /// <summary>
        /// viewmodel for the supply device tab
        /// </summary>
        public DeviceViewModel SupplyDeviceVM
        {
            get
            {
                return supplyDeviceVM;
            }

            private set
            {
                supplyDeviceVM = value;
            }
        }

        /// <summary>
        /// viewmodel for the extract device tab
        /// </summary>
        public DeviceViewModel ExtractDeviceVM
        {
            get
            {
                return extractDeviceVM;
            }

            private set
            {
                extractDeviceVM = value;
            }
        }

        /// <summary>
        /// viewmodel for the light tab
        /// </summary>
        public ElectricProductViewModel LightVM
        {
            get
            {
                return electricProductVM;
            }

            private set
            {
                electricProductVM = value;
            }
        }

        /// <summary>
        /// viewmodel for the other part tab
        /// </summary>
        public OtherPartViewModel OtherPartVM
        {
            get
            {
                return otherPartVM;
            }

            set
            {
                otherPartVM = value;
            }
        }


        /// <summary>
        /// Returns the currently active instance of the palette
        /// </summary>
        /// <returns></returns>
        public static PaletteSet Get()
        {
            return paletteSet;
        }

        /// <summary>
        /// Initialize the Brarania Palette
        /// </summary>
        private bool InitializePalette()
        {
            // This early return keeps a second palette set from being built. A later instance's
            // view models are therefore never attached to any tab.
            if (paletteSet != null)
            {
                // Palette set is already initialized, return
                return true;
            }
            try
            {
                paletteSet = new PaletteSet("Brarania Hoods Designer");
                paletteSet.Size = new System.Drawing.Size(850, 600);
                paletteSet.DockEnabled = DockSides.Left | DockSides.Right;
                paletteSet.Dock = DockSides.Left;

                // The order of the AddVisual calls matters, because Show passes the Tabs value as
                // the palette index. For staff, Hoods=0 through Import=6 match the seven tabs
                // added. For other users only Import is added, at index 0.
                if (IsUserBraraniasStaff())
                {
                    // users with type 783158345 are Brarania's users 
                    // and can use all functionalities
                    HoodsTab hoodsTab = new HoodsTab(HoodVM);
                    paletteSet.AddVisual("Hoods", hoodsTab);

                    SupplyAirTab supplyDevicesTab = new SupplyAirTab(SupplyDeviceVM);
                    paletteSet.AddVisual("Supply air", supplyDevicesTab);

                    ExtractAirTab extractDevicesTab = new ExtractAirTab(ExtractDeviceVM);
                    paletteSet.AddVisual("Extract air", extractDevicesTab);

                    ElectricProductsTab lightTab = new ElectricProductsTab(LightVM);
                    paletteSet.AddVisual("Electric device", lightTab);

                    OtherPartTab otherPartTab = new OtherPartTab(OtherPartVM);
                    paletteSet.AddVisual("Other Parts", otherPartTab);

                    ExportTab exportTab = new ExportTab();
                    paletteSet.AddVisual("Export", exportTab);
                }

                ImportTab importTab = new ImportTab();
                paletteSet.AddVisual("Import", importTab);

                paletteSet.PaletteActivated += Activated;
            }
            catch (System.Exception)
            {
                // Clearing the static field means a later Show retries creation from scratch
                // instead of reusing a partly filled palette.
                paletteSet = null;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Display and activate the Brarania Palette
        /// </summary>
        public bool Show(Tabs index)
        {
            // A non-staff request for Hoods is redirected to Import, so it opens the Import tab
            // instead of reaching the message below.
            if (!IsUserBraraniasStaff() && index == Tabs.Hoods)
            {
                index = Tabs.Import;
            }

            // Every other non-staff request except Import shows the message and returns false
            // before any palette is created.
            if (!IsUserBraraniasStaff() && index != Tabs.Import)
            {
                ShowFeatureNotAvailableMessage();
                return false;
            }

            // This stays true when the palette already exists, so only a failed first creation
            // stops the display below.
            bool initialized = true;
            if (paletteSet == null)
            {
                initialized = InitializePalette();
            }


            if (paletteSet != null && initialized)
            {
                paletteSet.Visible = true;
                // The index is clamped to the last tab when it exceeds the tab count. For a
                // non-staff Import request, 6 > 1, so Activate(0) opens the only tab. For staff, 6
                // is not greater than 7, so Activate(6) opens Import.
                paletteSet.Activate((int)index > paletteSet.Count ? paletteSet.Count - 1 : (int)index);
                paletteSet.KeepFocus = false;
                return true;
            }
            return false;
        }

        public static void ShowFeatureNotAvailableMessage()
        {
            MessageBox.Show("This feature is available only for Brarania's personnel. If you need to change hood please contact to Brarania.", "Brarania BelviLix plugin");
        }

        /// <summary>
        /// Responds to palette activation events
        /// </summary>
        public void Activated(object sender, PaletteActivatedEventArgs events)
        {
        }

        /// <summary>
        /// Checks the user type stored in the registry to identify staff users
        /// </summary>        
        public bool IsUserBraraniasStaff()
        {
            string serialNumber;

            try
            {
                // Registry.GetValue returns null when the key is absent and the empty-string
                // default when the value is absent. A non-string value makes the cast throw, and
                // the catch then reports the user as not staff.
                serialNumber = (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Brarania\Brarania BelviLix plugin", "UserType", string.Empty);
            }
            catch
            {
                return false;
            }

            if (serialNumber != null)
            {
                // This is an exact comparison with one fixed value, so empty or any other text
                // yields false.
                return serialNumber.Equals("783158345");
            }

            return false;
        }
        /// <summary>
        /// The values are palette positions that Show passes to Activate. They line up with the
        /// tabs only in the staff layout.
        /// </summary>
        public enum Tabs
        {
            Hoods = 0,
            SupplyAir = 1,
            ExtractAir = 2,
            ElectricProducts = 3,
            OtherParts = 4,
            Export = 5,
            Import = 6,
        }
    }
}
