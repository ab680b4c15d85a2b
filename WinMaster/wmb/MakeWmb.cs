using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using WMDatabase;

namespace WinMaster.Wmb
{
    /// <summary>
    /// Writes the distributor database (*.wmb) that WinMaster reads at start: one distributor with
    /// blank placeholder images, the English texts of texts.txt, and one platform of three soft
    /// starter products with their models, trips and a parameter set.
    /// Usage: MakeWmb output.wmb texts.txt
    /// </summary>
    static class MakeWmb
    {
        const string DistributorCode = "WM";
        static readonly CultureInfo English = new CultureInfo("en-GB");

        /// <summary>
        /// Expects the output path in args[0] and texts.txt in args[1]; with fewer arguments the
        /// index throws before any file is touched.
        /// </summary>
        static int Main(string[] args)
        {
            wmDatabase db = new wmDatabase();
            db.databaseVersion = new Version(2, 0);
            // The texts are read before the output is created, so a missing texts file leaves an
            // existing .wmb as it was.
            db.Distributor = Distributor(ReadTexts(args[1]));
            db.LanguageList = new List<LanguageRecord> { new LanguageRecord { LanguageCulture = English, Distributors = new List<string> { DistributorCode } } };
            PlatformRecord platform = new PlatformRecord("Soft Starters");
            // Product codes are 10, 20 and 30; only the 20 is six-wire, and only the 30 has models
            // on the product itself.
            platform.ProductList = new[] { SoftStarter("Starter 100", 10, false), SoftStarter("Starter 200", 20, true), FixedStarter("Starter 300", 30) };
            db.Platforms = new ArrayList { platform };
            // FileMode.Create truncates an existing file of the same name.
            using (FileStream stream = new FileStream(args[0], FileMode.Create))
                new BinaryFormatter().Serialize(stream, db);
            return 0;
        }

        /// <summary>
        /// Only lines with a key before the first '=' count, so "Title=A=B" gives key "Title" and
        /// value "A=B". Lines starting with '#' and lines with no key are skipped, and a repeated
        /// key keeps its last value. Leading spaces are not trimmed, so "  #x=y" is read as key "
        /// #x".
        /// </summary>
        static Dictionary<string, string> ReadTexts(string path)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(path))
            {
                int equals = line.IndexOf('=');
                if (!line.StartsWith("#") && equals > 0)
                    texts[line.Substring(0, equals)] = line.Substring(equals + 1);
            }
            return texts;
        }

        static Bitmap Blank(int width, int height, Color colour)
        {
            Bitmap image = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(image))
                g.Clear(colour);
            // Saved and read back as PNG, so that the image serializes with a format.
            MemoryStream png = new MemoryStream();
            // The stream is left open because GDI+ needs the stream of a Bitmap made from it for
            // the Bitmap's whole lifetime.
            image.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            return new Bitmap(png);
        }

        static PanelImageRecord PanelImage(int x, int y, int width, int height, Color colour)
        {
            // The default image is always gray, whatever colour the active one has.
            return new PanelImageRecord { ActiveImage = Blank(width, height, colour), DefaultImage = Blank(width, height, Color.Gray), ImagePosition = new Point(x, y) };
        }

        static DistributorRecord Distributor(Dictionary<string, string> texts)
        {
            DistributorRecord d = new DistributorRecord();
            d.DistributorName = "WinMaster";
            d.DistributorCode = DistributorCode;
            d.AddressL1 = d.AddressL2 = d.AddressL3 = d.AddressL4 = d.Phone = d.Fax = d.Email = d.Web = "";
            d.ApplicationName = "WinMaster";
            d.ApplicationVersionString = "2.0";
            d.DateSaved = new DateTime(2024, 1, 1);
            d.SplashImage = Blank(400, 300, Color.SteelBlue);
            d.BackgroundImage = Blank(400, 300, Color.WhiteSmoke);
            d.onlineImage = Blank(16, 16, Color.LimeGreen);
            d.offlineImage = Blank(16, 16, Color.Red);
            d.simulationOnImage = Blank(16, 16, Color.Orange);
            d.simulationOffImage = Blank(16, 16, Color.Gray);
            d.UpperHeaderTopColour = Color.SteelBlue; d.UpperHeaderBottomColour = Color.LightSteelBlue; d.UpperHeaderTextColour = Color.White;
            d.LowerHeaderTopColour = Color.LightSteelBlue; d.LowerHeaderBottomColour = Color.White; d.LowerHeaderTextColour = Color.Black;
            d.FormLinkTextColour = d.DialogLinkTextColour = Color.Blue;
            d.FormLinkBackColour = d.DialogLinkBackColour = Color.White;
            d.FontSizeLinkMainForm = d.FontSizeLinkAboutDlg = 8f;
            d.AlarmsToolsOption = true;
            d.GraphsToolsOption = true;
            d.SyncModeEnabled = true;
            d.SupportedCultures = new List<CultureInfo> { English };
            using (Bitmap iconImage = new Bitmap(32, 32))
            using (Icon icon = Icon.FromHandle(iconImage.GetHicon()))
            {
                MemoryStream iconBytes = new MemoryStream();
                icon.Save(iconBytes);
                d.IconBytes = iconBytes.ToArray();
            }
            // English is the one culture here, matching SupportedCultures and the language list in
            // Main.
            WinMasterResourceManager resources = new WinMasterResourceManager();
            resources.LanguageResources.Add(new LanguageResource(English, texts));
            d.LanguageResourceManager = resources;

            StarterPanelRecord panel = new StarterPanelRecord();
            panel.PanelImage = Blank(300, 470, Color.DimGray);
            panel.Logo = PanelImage(20, 10, 120, 30, Color.SteelBlue);
            panel.DisplayPos = new Point(20, 50);
            panel.DisplayColourTop = Color.DarkSlateGray; panel.DisplayColourBottom = Color.Black;
            panel.DisplayTextColour = Color.LightGreen; panel.LabelFontColour = Color.White;
            panel.LabelFont = new Font(FontFamily.GenericSansSerif, 8f);
            panel.StartButton = PanelImage(20, 330, 50, 30, Color.Green);
            panel.StopButton = PanelImage(80, 330, 50, 30, Color.Red);
            panel.ResetButton = PanelImage(140, 330, 50, 30, Color.Blue);
            panel.QStopButton = PanelImage(200, 330, 50, 30, Color.DarkRed);
            panel.TripButton = PanelImage(20, 380, 50, 30, Color.Orange);
            panel.LockedButton = PanelImage(200, 380, 50, 30, Color.Goldenrod);
            // Locked and UnLocked share one position and size, so the two images take the same
            // place on the panel.
            panel.UnLockedButton = PanelImage(200, 380, 50, 30, Color.Khaki);
            // The colours follow the order of the assignments below: power, restart delay,
            // starting, running, stopping, tripped.
            Color[] ledColours = { Color.Lime, Color.Yellow, Color.Yellow, Color.Lime, Color.Yellow, Color.Red };
            PanelImageRecord[] leds = new PanelImageRecord[6];
            Point[] labels = new Point[6];
            for (int i = 0; i < 6; i++)
            {
                // LEDs are 15 px apart at y 230 to 305, and the last one ends at 317, above the
                // buttons at 330. Each label sits 20 px to the right and 2 px higher.
                leds[i] = PanelImage(20, 230 + 15 * i, 12, 12, ledColours[i]);
                labels[i] = new Point(40, 228 + 15 * i);
            }
            panel.PowerLED = leds[0]; panel.RestartDelayLED = leds[1]; panel.StartingLED = leds[2];
            panel.RunningLED = leds[3]; panel.StoppingLED = leds[4]; panel.TrippedLED = leds[5];
            panel.PowerLEDLabelPos = labels[0]; panel.RestartDelayLEDLabelPos = labels[1]; panel.StartingLEDLabelPos = labels[2];
            panel.RunningLEDLabelPos = labels[3]; panel.StoppingLEDLabelPos = labels[4]; panel.TrippedLEDLabelPos = labels[5];
            d.StarterPanel = panel;
            return d;
        }

        static ModelRecord[] Models(string prefix, params int[] maxFlc)
        {
            ModelRecord[] models = new ModelRecord[maxFlc.Length];
            for (int i = 0; i < maxFlc.Length; i++)
            {
                // For a value of 23 this gives name "S10-0023", MinFLC 46, MaxFLC 230 and
                // DefaultFLC 184. With Multiplier 10 and one decimal place, 184 stands for 18.4.
                // ModelNumber counts from 1.
                models[i] = new ModelRecord(prefix + "-" + maxFlc[i].ToString("D4"))
                {
                    ModelNumber = i + 1, MinFLC = maxFlc[i] * 2, MaxFLC = maxFlc[i] * 10, DefaultFLC = maxFlc[i] * 8, Multiplier = 10, DecimalPlaces = 1
                };
            }
            return models;
        }

        static ParameterRecord Parameter(string number, string name, int units, int min, int max, int setting, params string[] options)
        {
            ParameterRecord p = new ParameterRecord();
            p.Number = p.MasterRefNum = number;
            p.Name = name;
            // One translation per text, because English is the only language culture.
            p.NameTranslations = new List<string> { name };
            p.Description = name;
            p.Units = units;
            p.Minimum = min;
            p.Maximum = max;
            p.Default = p.Setting = setting;
            p.Multiplier = 1;
            p.BasicMenu = true;
            // For option parameters the callers keep Maximum at the option count less one, for
            // example 0..2 for three options.
            if (options.Length > 0)
            {
                p.TextOptions = options;
                p.TextOptionTranslations = new List<List<string>> { new List<string>(options) };
            }
            return p;
        }

        static ParamGroupRecord Group(string number, string name, ModelRecord[] models, params ParameterRecord[] parameters)
        {
            ParamGroupRecord g = new ParamGroupRecord(name, "1");
            g.GroupNumber = number;
            g.ParameterList = parameters;
            g.ModelRecordPtr = models;
            g.BasicMenu = true;
            // Starts empty; only the motor group adds an index.
            g.FLCIndexList = new List<int>();
            return g;
        }

        /// <summary>
        /// The parameter set of a product: motor, start, stop and protection groups; the motor
        /// group's first parameter is the motor full load current.
        /// </summary>
        static ParameterSet ParamSet(string productName, int productCode, ModelRecord[] models)
        {
            // The range runs from the first model's MinFLC to the last model's MaxFLC, so the
            // models must be in ascending order. For the S models this is 46..760, with default
            // 184.
            ParamGroupRecord motor = Group("1", "Motor Data", models,
                Parameter("1A", "Motor Full Load Current", ParamUnits.AMPS, models[0].MinFLC, models[models.Length - 1].MaxFLC, models[0].DefaultFLC),
                Parameter("1B", "Motor Connection", ParamUnits.OPTION_TEXT, 0, 2, 0, "Auto-detect", "In-line", "Inside Delta"));
            motor.ContainsFLC = true;
            motor.FLCIndexList.Add(0);
            // This overrides the Multiplier of 1 that Parameter sets, to match the models'
            // Multiplier of 10.
            motor.ParameterList[0].Multiplier = 10;
            motor.ParameterList[0].DisplayDP = 1;
            ParamGroupRecord start = Group("2", "Start", models,
                Parameter("2A", "Current Limit", ParamUnits.PERCENTAGE_FLC, 100, 600, 350),
                Parameter("2B", "Initial Current", ParamUnits.PERCENTAGE_FLC, 100, 600, 300),
                Parameter("2C", "Start Ramp Time", ParamUnits.SECONDS, 1, 180, 5),
                Parameter("2D", "Kickstart", ParamUnits.OPTION_TEXT, 0, 1, 0, "Off", "On"));
            ParamGroupRecord stop = Group("3", "Stop", models,
                Parameter("3A", "Stop Time", ParamUnits.SECONDS, 0, 240, 4),
                Parameter("3B", "Stop Mode", ParamUnits.OPTION_TEXT, 0, 2, 1, "Coast To Stop", "Soft Stop", "Brake"));
            ParamGroupRecord protection = Group("4", "Protection", models,
                Parameter("4A", "Excess Start Time", ParamUnits.SECONDS, 1, 250, 20),
                Parameter("4B", "Phase Loss Trip", ParamUnits.OPTION_TEXT, 0, 1, 1, "Off", "On"),
                Parameter("4C", "Restart Delay", ParamUnits.SECONDS, 1, 60, 10),
                Parameter("4D", "End Ramp Time", ParamUnits.SECONDS, 0, 30, 2));

            ParameterSet set = new ParameterSet("Default", productCode);
            set.PrimaryParamSet = true;
            set.VersionNumberStr = "1";
            set.CurrentModelWM = models[0].ModelName;
            set.ModelRecords = models;
            set.LanguageCultures = new List<CultureInfo> { English };
            // This order gives the group indices 0 to 3 that SoftStarter's registered parameters
            // refer to.
            set.ParameterGroups = new[] { motor, start, stop, protection };
            set.ImportDateTime = new DateTime(2024, 1, 1);
            // This runs after the groups are built because Group has no product name to give them.
            foreach (ParamGroupRecord g in set.ParameterGroups)
            {
                g.ProductName = productName;
                g.GroupNameTranslations = new List<string> { g.GroupName };
            }
            return set;
        }

        static RegisteredParameter Registered(RegisteredParameterID id, int group, int index)
        {
            // Both indices are zero-based positions: the group in ParameterGroups and the
            // parameter in that group's ParameterList.
            return new RegisteredParameter { ParameterID = id, GroupIndex = group, ParameterIndex = index };
        }

        static ProductRecord Product(string name, int code)
        {
            ProductRecord product = new ProductRecord(DistributorCode, name, code);
            product.ProductImage = Blank(64, 96, Color.LightGray);
            product.TripTextLanguageCultures = new List<CultureInfo> { English };
            product.TripList = new List<TripRecord>();
            string[] trips = { "Excess Start Time", "Motor Overload", "Motor Thermistor", "Current Imbalance", "Frequency", "Phase Sequence", "Power Loss", "Heatsink Overtemperature" };
            for (int i = 0; i < trips.Length; i++)
            {
                // Trip codes run from 11 in array order, from Excess Start Time at 11 to Heatsink
                // Overtemperature at 18.
                TripRecord trip = new TripRecord(trips[i], 11 + i);
                trip.TripNameTranslations = new List<string> { trips[i] };
                product.TripList.Add(trip);
            }
            return product;
        }

        /// <summary>
        /// A product whose models come with its parameter sets; the simulator reads its ramp
        /// settings from the registered parameters.
        /// </summary>
        static ProductRecord SoftStarter(string name, int code, bool sixWire)
        {
            ProductRecord product = Product(name, code);
            product.SixWire = sixWire;
            // Its models are set only inside the parameter set; ProductRecord.ModelRecords is left
            // unset.
            product.ParameterSets = new List<ParameterSet> { ParamSet(name, code, Models("S" + code, 23, 43, 53, 76)) };
            // The indices follow ParamSet's layout, so (1, 2) is 2C Start Ramp Time, which
            // StartTime and AP1AP2RampTime share. Reordering groups or parameters there breaks
            // these entries.
            product.RegisteredParameters = new List<RegisteredParameter>
            {
                Registered(RegisteredParameterID.MotorFLC, 0, 0),
                Registered(RegisteredParameterID.CurrentLimit, 1, 0),
                Registered(RegisteredParameterID.InitialCurrent, 1, 1),
                Registered(RegisteredParameterID.StartTime, 1, 2),
                Registered(RegisteredParameterID.AP1AP2RampTime, 1, 2),
                Registered(RegisteredParameterID.StopTime, 2, 0),
                Registered(RegisteredParameterID.SinglePhaseTrip, 3, 1),
                Registered(RegisteredParameterID.RestartDelay, 3, 2),
                Registered(RegisteredParameterID.EndRampTime, 3, 3)
            };
            return product;
        }

        /// <summary>
        /// A product with fixed models of its own, simulated with the simulator's default
        /// settings.
        /// </summary>
        static ProductRecord FixedStarter(string name, int code)
        {
            ProductRecord product = Product(name, code);
            product.ModelRecords = Models("F" + code, 18, 34, 42);
            // The product and its parameter set share the same model array.
            product.ParameterSets = new List<ParameterSet> { ParamSet(name, code, product.ModelRecords) };
            // This is an empty list rather than null, so there are no registered parameters to
            // read settings from.
            product.RegisteredParameters = new List<RegisteredParameter>();
            return product;
        }
    }
}
