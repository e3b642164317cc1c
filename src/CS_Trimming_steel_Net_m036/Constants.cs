using System;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using T3D = Tekla.Structures.Geometry3d;

namespace CS_Trimming_steel_Net_m036
{
    public static class Constants
    {
        #region enums

        // The direction of the main beam which is cut.
        public enum MainBeamCutDirection
        {
            ParallelToSlabCut,      // parallel to the slab edge
            PerpendicularCut,       // perpendicular to the slab edge
            NoCut = ParallelToSlabCut  // dropdown index 0: no perpendicular cut at the hand
        }

        // Which kind of ending has to be used. If it came from a selection, it is marked WithExactPoint
        public enum SupportHandEnding
        {
            NoCut,          // no ending specified
            SmallCut,       // the exact location doesn't need to match and has a border-detail
            SmallCutWithExactPoint, // special point-Impl(not center of profile)
            BigCut,
            BigCutWithExactPoint,
            NoBorderPart,   // it has a supporthand, but no border-detail (used for exterior-locations)
            NoBorderPartWithExactPoint,
            NoBorderPartNoSH,   //It has no supportHand at all, and requires the higest accuracy.
            NoBorderPartNoSHWithExactPoint  //special point-Impl(not center of profile)
        }

        /// <summary>
        /// Converts an integer, selected by the UI-drop down menu, into an enum-Type
        /// </summary>
        /// <param name="index">The Index of the drop down menu</param>
        /// <returns></returns>
        public static Constants.SupportHandEnding GetSupportHandEndingType(int index)
        {
            Constants.SupportHandEnding CurrentSupportHandEnding;
            // Index 0, negative values and anything above 8 all fall to NoCut, so an unknown
            // dropdown entry never raises an error. For 0 to 8 the index equals the enum's
            // underlying value (SmallCut = 1 … NoBorderPartNoSHWithExactPoint = 8), so dropdown
            // order and enum order must stay in step.
            switch (index)
            {
                case 1:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.SmallCut;
                    break;
                case 2:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.SmallCutWithExactPoint;
                    break;
                case 3:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.BigCut;
                    break;
                case 4:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.BigCutWithExactPoint;
                    break;
                case 5:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.NoBorderPart;
                    break;
                case 6:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.NoBorderPartWithExactPoint;
                    break;
                case 7:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.NoBorderPartNoSH;
                    break;
                case 8:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint;
                    break;
                default:
                    CurrentSupportHandEnding = Constants.SupportHandEnding.NoCut;
                    break;
            }
            return CurrentSupportHandEnding;
        }

        /// <summary>
        /// Get the MainBeamCutDirection  according to UI drop down menu
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static Constants.MainBeamCutDirection GetMainBeamCutDirection(int index)
        {
            // Only zero or negative gives ParallelToSlabCut. Any positive index, whether 1 or 7,
            // gives PerpendicularCut, so adding more dropdown entries needs a change here.
            if (index <= 0)
            {
                return Constants.MainBeamCutDirection.ParallelToSlabCut;
            }
            else
            {
                return Constants.MainBeamCutDirection.PerpendicularCut;
            }
        }

        #endregion

        #region constants with default values
        // The host's empty marker for numbers.
        public const double DEF = int.MinValue;

        public const double DefaultMainBeamOffset = 15;
        public const double DefaultMainBeamThickness = 10;
        /// <summary>
        /// This is used only for the perpendicular cut direction, not for the parallel cut.
        /// </summary>
        public const double DefaultMainBeamCutInsideOffset = 10;    //The cutoffset for the CutDirection-Model
        public const double DefaultSupportHandCenterOffset = 0;
        /// <summary>
        /// This length is used when no support hand length is given. The cut lengths below are
        /// taken from it.
        /// </summary>
        public const double DefaultSupportHandLength = 120;         // the length of the supporthand (if none specified)
        public const double DefaultSupportHandCutLengthInOut = 20;       // the default profile-cut-distance from the inside of the cantilever to the end
        public const double DefaultSupportHandCutLengthStartEnd = 100;   // the length of the supporthand cutoff
        /// <summary>
        /// The level and side limits are search distances around the slab, in model units.
        /// </summary>
        public const double DefaultLevelLimit = 1000d;
        public const double DefaultSideLevelLimit = 2000d;
        public const double DefaultInsideLimit = 500d;
        public const string FilterDefault = "standard";
        public const double DefaultBoundingBoxSideOffset = 0;
        #endregion

        #region property-filter constants

        /// <summary>
        /// This is the user-defined attribute read to decide material. MaterialConcrete is the
        /// value it is checked against.
        /// </summary>
        public const string MaterialUDAName = "MATERIAL_TYPE";
        public const string MaterialConcrete = "CONCRETE";

        /// <summary>
        /// Entries are compared as stored. The list is static and mutable, so a change made at
        /// runtime affects every later filter in the process.
        /// </summary>
        public static List<string> MaterialUnwanted = new List<string> { "錳", "鈦", "鈉" };    //This are the Unicode values of the unwanted materials

        #endregion

        #region usefull List-Definitions

        /// <summary>
        /// These are the four endings without a border-detail. Together with CutWithBorderPart they
        /// cover every ending except NoCut, which is in neither list, so a check against one list
        /// does not imply membership of the other.
        /// </summary>
        public static List<Constants.SupportHandEnding> WithoutBorderPart = new List<Constants.SupportHandEnding>() 
            {   Constants.SupportHandEnding.NoBorderPart,
                Constants.SupportHandEnding.NoBorderPartNoSH,
                Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint,
                Constants.SupportHandEnding.NoBorderPartWithExactPoint  };

        /// <summary>
        /// These are the small and big cuts, with and without exact point. Each of them has a
        /// border-detail.
        /// </summary>
        public static List<Constants.SupportHandEnding> CutWithBorderPart = new List<Constants.SupportHandEnding>()
            {   Constants.SupportHandEnding.SmallCut,
                Constants.SupportHandEnding.SmallCutWithExactPoint,
                Constants.SupportHandEnding.BigCut,
                Constants.SupportHandEnding.BigCutWithExactPoint    };

        /// <summary>
        /// These are the members whose selection supplies its own point instead of the profile
        /// centre. The list overlaps both lists above, so it is a separate test rather than a third
        /// group.
        /// </summary>
        public static List<Constants.SupportHandEnding> EndingWithExactPoint = new List<Constants.SupportHandEnding>()
            {   Constants.SupportHandEnding.SmallCutWithExactPoint,
                Constants.SupportHandEnding.BigCutWithExactPoint,
                Constants.SupportHandEnding.NoBorderPartWithExactPoint,
                Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint  };

        #endregion

        /// <summary>
        /// The version text that Run hands the licence check.
        /// </summary>
        public static string GetProtectedVersion()
        {
            return EmbeddedStringTable.GetString(28002);
        }

        #region tolerance values
        //Check if 2 lines are parallel
        public const double LineAngleTolerance = 1.5d;
        //Check if 2 points are identical 
        public const double PointTolerance = .25d;
        //check if volume is negative. Some "identical" points cause rounded differences (like -0.0003 in stead of 0.0000), but are not really negative.
        public const double NegativeVolumeTolerance = 5d;
        #endregion

        /// <summary>
        /// Each point is labelled with its position in the list, starting at 0, so the labels show
        /// contour order. An empty list draws nothing.
        /// </summary>
        public static void DrawPoints(List<ContourPoint> pointList)
        {
            for (int i = 0; i < pointList.Count; i++)
            {
                // Only X, Y and Z are copied into a plain Point, so any chamfer on the contour
                // point is not shown.
                Point pnt1 = new Point(pointList[i].X, pointList[i].Y, pointList[i].Z);
                cs_net_lib.UI.DrawPoint(pnt1, i.ToString());
            }
        }
    }
}
