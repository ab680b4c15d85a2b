/*
 * Holds shared definitions for maintenance data: integer unit codes with a display-text table
 * indexed by those codes, an enum of parameter identifiers, a serializable platform record with a
 * project name and product list, and static default values for a simulated starter. PlatformRecord
 * can be built from just a name, or as a copy of another record that keeps only the products for
 * one distributor.
 */
using System;

namespace WMDatabase
{
    public class ParamUnits
    {
        // all supported units
        public const int DIMENSIONLESS = 0;
        public const int PERCENTAGE = 1;
        public const int PERCENTAGE_FLC = 2;
        public const int PERCENTAGE_TEMP = 3;
        public const int YEAR = 4;
        public const int MONTH_DAY = 5;
        public const int HOURS_MINS = 6;
        public const int SECONDS = 7;
        public const int AMPS = 8;
        public const int VOLTS = 9;
        public const int DEGREES_C = 10;
        public const int BITS = 11;
        public const int MINUTES = 12;
        public const int MINS_SECONDS = 13;
        public const int MILLISECONDS = 14;
        public const int OPTION_TEXT = 15;
        public const int WATTS = 16;
        public const int DEGREES = 17;
        public const int WITH_MILLISECONDSX = 18;
        public const int FLOW_UNITS = 19;
        public const int PRESSURE_UNITS = 20;
        public const int TEMPERATURE_UNITS = 21;
        public const int DEPTH_UNITS = 22;
        public const int KILO_WATT = 23;
        /// <summary>
        /// Indexed by the unit constants above, so UnitText[DEGREES_C] is "Degrees C"; adding a
        /// unit needs a new constant and a string at the matching position.
        /// </summary>
        public static string[] UnitText = 
        {
          "Dimensionless",
          "%",
          "% FLC", 
          "% Temp",  
          "Year", 
          "Month:Day",  
          "Hours:Mins",  
          "Seconds",  
          "Amps",  
          "Volts",  
          "Degrees C",  
          "Bits", 
          "Minutes",  
          "Minutes:Seconds",
          "Milliseconds",  
          "Option List", 
          "Watts", 
          "Degrees", 
          "with_ms",
          "FLOW UNITS",
          "PRESSURE UNITS",
          "TEMPERATURE UNITS",
          "DEPTH_UNITS",
          "Kilo Watt"
        };
    }

    [Serializable]
    public enum RegisteredParameterID
    {
        StartTime = 0,
        StopTime = 1,
        CurrentLimit = 2,
        MotorFLC = 3,
        RestartDelay = 4,
        InitialCurrent = 5,
        AP1AP2RampTime = 6,
        SinglePhaseTrip = 7,
        EndRampTime = 8,
        /// <summary>
        /// An alias with the same underlying value 3 as MotorFLC, so the two names compare equal.
        /// </summary>
        FLC = MotorFLC
    }

    //*************************************


    [Serializable]
    public class PlatformRecord
    {
        public string ProjectName;
        public ProductRecord[] ProductList;
        public bool RecordChanged;
        /// <summary>
        /// Keeps only products whose DistributorCode equals distributorCode and builds a new
        /// ProductRecord from each one. For example, a source with three products and one match
        /// gives a one-element array. A null source list leaves ProductList null, and RecordChanged
        /// always starts false.
        /// </summary>
        public PlatformRecord(PlatformRecord obj, string distributorCode)
        {
            this.ProjectName = obj.ProjectName;
            if (obj.ProductList != null)
            {

                // Matches are collected first so the array can be sized to the exact count.
                System.Collections.Generic.List<ProductRecord> newList = new System.Collections.Generic.List<ProductRecord>();
                foreach (ProductRecord product in obj.ProductList)
                {
                    if (product.DistributorCode == distributorCode)
                        newList.Add(product);
                }
                this.ProductList = new ProductRecord[newList.Count];
                for (int i = 0; i < newList.Count; i++)
                {
                    this.ProductList[i] = new ProductRecord(newList[i]);
                }
            }
            this.RecordChanged = false;
        }


        /// <summary>
        /// ProductList is left null here.
        /// </summary>
        public PlatformRecord(string Name)
        {
            this.ProjectName = Name;
        }
    }

    //**************************************

    [Serializable]
    public class SimStarterDefaults
    {

        /// <summary>
        /// Static fields are shared process-wide and are not written out by serialization.
        /// </summary>
        public static int StartTime = 10;
        public static int StopTime = 10;
        public static int CurrentLimit = 350;
        public static int RestartDelay = 10;

    }
}
