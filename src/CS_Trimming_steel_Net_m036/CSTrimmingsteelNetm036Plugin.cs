/*
 * Trims a run of steel parts found between two picked points and builds a support under them: a
 * main beam, a support hand at each end, welds, cuts and optional point loads. DefineInput picks
 * the points, searches bounding boxes for parts that pass a filter file and a report-property
 * check, and stores the points, the found parts and any neighbouring border parts as inputs. Run
 * repeats that search from the points alone, sorts the run by lowest Y, reads profile sizes, cuts
 * or fits each part at a plane, works out the support beam ends from the border parts, then
 * inserts the hands, main beam, notches and welds. The private fields carry results from one step
 * to the next, so the steps depend on the order Run calls them in. Most geometry is done while a
 * SetPlane work plane is active, and Run ends it on both the normal and the exception path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;
using cs_net_lib;
using Tekla.Structures;
using Tekla.Structures.Plugins;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Catalogs;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Model.Operations;
using Tekla.Structures.Datatype;

namespace CS_Trimming_steel_Net_m036
{
    /// <summary>
    /// The Plugin attribute names the plugin, PluginUserInterface points to the form class that
    /// edits its settings, and the DEPENDENT input dependency ties the plugin instance to the
    /// objects it was given as input.
    /// </summary>
    [Plugin("CS_Trimming_steel_Net_m036")]
    [PluginUserInterface("CS_Trimming_steel_Net_m036.CSTrimmingsteelNetm036Form")]
    [InputObjectDependency(PluginBase.InputObjectDependency.DEPENDENT)]
    public class CSTrimmingsteelNetm036Plugin : PluginBase
    {
        #region Fields
        /// <summary>
        /// Holds the user settings and the model. ApplyDefaults and SetInputs are called on it
        /// before the level limits and other values are read.
        /// </summary>
        private TrimmingSettings settings;
        /// <summary>
        /// Set only by DefineInput. Run treats a null value as a sign that DefineInput did not run
        /// in this instance, and then passes the run's own input to settings.
        /// </summary>
        List<PluginBase.InputDefinition> inputDefinitions;
        /// <summary>
        /// Parts between the two points, rebuilt on every Run. After sorting with AssemblyPartSort,
        /// index 0 holds the part with the lowest solid minimum Y and the last index the highest;
        /// the border-part checks rely on this order.
        /// </summary>
        List<Part> trimmedBeams;
        /// <summary>
        /// The two picked points, read from the first two inputs in GetBeamsFromPoints.
        /// </summary>
        private Point firstPoint;
        private Point secondPoint;
        /// <summary>
        /// Neighbouring parts beyond the high-Y end (first) and the low-Y end (second) of the run
        /// in the search plane. When no neighbour is found, they fall back to the run's own last
        /// and first part.
        /// </summary>
        private Part firstBorderPart;
        private Part secondBorderPart;
        /// <summary>
        /// Border parts assigned in CalculateSupportBeamStartPoint and swapped there when needed,
        /// so that startBorderPart belongs to the support beam's start point and endBorderPart to
        /// its end point.
        /// </summary>
        private Part startBorderPart;
        private Part endBorderPart;
        /// <summary>
        /// Main beam thickness read from its profile, or Constants.DefaultMainBeamThickness when no
        /// profile is set or the value found is zero or less. It offsets the cut line, the hand
        /// positions and the support height.
        /// </summary>
        double mainBeamThickness;
        /// <summary>
        /// Dimensions of the start and end hand profiles, set in SetPointsAccordingLine. Thickness
        /// defaults to 10 when not found, and height and width are exchanged when the matching hand
        /// is rotated.
        /// </summary>
        double startProfileThickness;
        double startProfileHeight;
        double startProfileWidth;
        double endProfileThickness;
        double endProfileHeight;
        double endProfileWidth;
        /// <summary>
        /// Line through the picked points in the XY plane, with its direction turned so X is not
        /// positive. It is set in CalculateSupportBeamStartPoint when MainBeamCross is on;
        /// otherwise it stays the default Line created in Run.
        /// </summary>
        Line directionLine;
        /// <summary>
        /// Characters kept when GetSectionDepth reads a number out of a profile-string token. Every
        /// other character, including a decimal point, is dropped.
        /// </summary>
        List<char> digits = new List<char>() { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
        #endregion
        #region Constructor
        /// <summary>
        /// Builds the settings object from the plugin's stored data; nothing else is prepared until
        /// DefineInput or Run.
        /// </summary>
        public CSTrimmingsteelNetm036Plugin(StructuresData data)
        {
            settings = new TrimmingSettings(this, data);
        }
        #endregion

        /// <summary>
        /// Picks the two points interactively, finds the parts between them and their neighbouring
        /// border parts, and returns them as inputs in a fixed order: first point, second point,
        /// the list of found part identifiers, then part1 and part2 when found. Run reads back only
        /// the first two entries and repeats the search itself.
        /// </summary>
        public override List<InputDefinition> DefineInput()
        {
            inputDefinitions = new List<InputDefinition>();
            // The search boxes below use the level limits, so empty ones get their defaults first,
            // as in Run.
            settings.ApplyDefaults();

            // Both points are picked inside the try, so an exception from picking ends the block
            // early and the definitions collected so far are kept.
            Picker picker = new Picker();
            try
            {
                // Prompt texts are looked up by number in the embedded string table and passed
                // through the localization object.
                CSLocalization cslocal = new CSLocalization(EmbeddedStringTable.GetString(20065));
                Point point = picker.PickPoint(cslocal.GetText(EmbeddedStringTable.GetString(27837)));
                Point point2 = picker.PickPoint(cslocal.GetText(EmbeddedStringTable.GetString(27794)));

                Part part1, part2;
                CoordinateSystem coordinateSystem;
                // bOnlyLineBeams is left false here, so part1 and part2 stay null when no
                // neighbouring part is found, and only real neighbours become inputs.
                List<Part> lineBeams = GetLineBeamsFromPoints(point, point2, out part1, out part2, out coordinateSystem);
                ArrayList selected = new ArrayList();
                // InputDefinition takes the identifiers as an ArrayList, so they are copied out of
                // the part list.
                lineBeams.ForEach(part => selected.Add(part.Identifier));

                // The order matters: Run reads the points back as input[0] and input[1].
                inputDefinitions.Add(new InputDefinition(point));
                inputDefinitions.Add(new InputDefinition(point2));
                inputDefinitions.Add(new InputDefinition(selected));
                // The border parts are added only when found, so once this point is reached the
                // list holds three, four or five entries.
                if (part1 != null)
                {
                    inputDefinitions.Add(new InputDefinition(part1.Identifier));
                }
                if (part2 != null)
                {
                    inputDefinitions.Add(new InputDefinition(part2.Identifier));
                }

                // The prompts come after the inputs are added, so the definitions are still
                // returned when a point is missing or no part was found.
                if (point == null || point2 == null)
                {
                    Operation.DisplayPrompt(cslocal.GetText(EmbeddedStringTable.GetString(27849)));
                }
                else if (lineBeams.Count <= 0)
                {
                    Operation.DisplayPrompt(cslocal.GetText(EmbeddedStringTable.GetString(27944)));
                }
            }
            catch (Exception)
            {
            }

            // settings receives the same list that is returned, including a list cut short by an
            // exception during picking.
            settings.SetInputs(inputDefinitions);
            return inputDefinitions;
        }

        /// <summary>
        /// Rebuilds the whole trim and support from the two input points. It returns true when it
        /// finishes, when permission is not granted, when settings are invalid, when the inputs
        /// cannot be read and when no part is found. An exception inside the try returns false
        /// after the work plane is ended.
        /// </summary>
        public override bool Run(List<InputDefinition> input)
        {
            // Defaults are applied before anything reads settings, as in DefineInput.
            settings.ApplyDefaults();
            // Reset here so the count check below never sees parts from a previous run.
            trimmedBeams = new List<Part>();
            SetPlane setplane = null;
            try
            {
                // Work continues only when ObtainPermission grants it; otherwise Run returns true
                // without changing the model.
                Security security = Security.GetInstance();
                security.SecretProgramNameString = EmbeddedStringTable.GetString(27909);
                security.SecretVersionNumberString = EmbeddedStringTable.GetString(28002);
                if (security.ObtainPermission(true))
                {
                    // inputDefinitions is set only by DefineInput. When the run starts in an
                    // instance where DefineInput did not run, the given input is handed to
                    // settings here.
                    if (inputDefinitions == null)
                    {
                        inputDefinitions = input;
                        settings.SetInputs(inputDefinitions);
                    }

                    if (settings.IsValid)
                    {
                        CoordinateSystem coordinateSystem;
                        // Fills firstPoint, secondPoint, trimmedBeams and the two border parts. A
                        // false result ends the run with nothing created, but it still reports
                        // success.
                        if (!GetBeamsFromPoints(input, out coordinateSystem))
                        {
                            return true;
                        }

                        // With no parts found, nothing is created and the run still returns true.
                        if (trimmedBeams.Count > 0)
                        {
                            // The points, trimmed beams and border parts are registered before
                            // Begin, so during the following steps their coordinates are in the
                            // local system found by the part search. Later steps add their new
                            // objects to the same plane.
                            setplane = new SetPlane(settings.Model);
                            setplane.Add(new Point[] { firstPoint, secondPoint });
                            setplane.Add(trimmedBeams);
                            setplane.Add(new ModelObject[] { secondBorderPart, firstBorderPart });
                            setplane.Begin(coordinateSystem);

                            // Sorting by lowest Y fixes which part comes first and last.
                            // CalculateSupportBeamStartPoint, InstallSupportBeam and
                            // InstallBeamsToSupportBeam all index trimmedBeams by this order.
                            trimmedBeams.Sort(AssemblyPartSort);
                            // Must run before CalculatePlateLine and the support steps, because
                            // they read mainBeamThickness and the hand profile sizes it sets.
                            SetPointsAccordingLine();
                            double length;
                            // length receives the longest trimmed part's size. SetPosPlane
                            // compares the first point's X with half of it to choose the plane
                            // axes.
                            LineSegment lineSegment = CalculatePlateLine(out length);
                            setplane.Add(new LineSegment[] { lineSegment });
                            // Cuts or fits every trimmed beam at the plane. The returned plane is
                            // reused as the section base plane in InstallBeamsToSupportBeam.
                            Plane plane = SetPosPlane(lineSegment, length, ref setplane);
                            Point pointToSupportBeam = new Point();
                            directionLine = new Line();
                            bool borderEndBeam, borderStartBeam;
                            // Returns the lower-Y end of the support beam and sets
                            // pointToSupportBeam to the other end. The two flags tell whether each
                            // side uses a perpendicular cut.
                            Point supportBeamStartPoint = CalculateSupportBeamStartPoint(ref setplane, out pointToSupportBeam, out borderEndBeam, out borderStartBeam);
                            Beam supportBeamStart, supportBeamEnd;
                            // Inserts both support hands and the main beam. supportBeamStart is
                            // the hand built with the End settings, and supportBeamEnd the one
                            // built with the Start settings.
                            Beam mainBeam = InstallSupportBeam(supportBeamStartPoint, pointToSupportBeam,
                                borderEndBeam, borderStartBeam, ref setplane,
                                out supportBeamStart, out supportBeamEnd);
                            // Runs before the hands are deleted below, so hands of endings without
                            // a hand still serve as references there.
                            InstallBeamsToSupportBeam(mainBeam, supportBeamStart, supportBeamEnd, plane);
                            // The hand built from the End settings is welded to the main beam
                            // unless its ending is one of the two no-hand endings; in that case it
                            // is taken off the work plane and deleted.
                            if (settings.SupHandEndEnding != Constants.SupportHandEnding.NoBorderPartNoSH &&
                            settings.SupHandEndEnding != Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint)
                            {
                                Weld weld = CreateWeld(mainBeam, supportBeamStart);
                                setplane.Add(new ModelObject[] { weld });
                            }
                            else
                            {
                                // Removed from the plane before Delete, so the plane no longer
                                // holds the deleted object.
                                setplane.RemoveModelObjects(new ModelObject[] { supportBeamStart });
                                supportBeamStart.Delete();
                            }
                            // The same choice for the hand built from the Start settings.
                            if (settings.SupHandStartEnding != Constants.SupportHandEnding.NoBorderPartNoSH &&
                            settings.SupHandStartEnding != Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint)
                            {
                                Weld weld2 = CreateWeld(mainBeam, supportBeamEnd);
                                setplane.Add(new ModelObject[] { weld2 });
                            }
                            else
                            {
                                setplane.RemoveModelObjects(new ModelObject[] { supportBeamEnd });
                                supportBeamEnd.Delete();
                            }

                            setplane.End();
                            setplane.End();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception ends the run as a failure, with the work plane set back.
                if (setplane != null)
                {
                    setplane.End();
                    setplane.End();
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Comparison for List.Sort that orders parts by the minimum Y of their solid, ascending.
        /// Equal values give 0, and the order between them is left to the sort. Values are compared
        /// exactly, without Compare's tolerance.
        /// </summary>
        private static int AssemblyPartSort(Part part1, Part part2)
        {
            if (part1.GetSolid().MinimumPoint.Y > part2.GetSolid().MinimumPoint.Y)
            {
                return 1;
            }
            else if (part1.GetSolid().MinimumPoint.Y < part2.GetSolid().MinimumPoint.Y)
            {
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Maps the integer weld type stored in settings to the API enumeration, 0 to 26 in the
        /// order of the cases; any other value, like 0, gives WELD_TYPE_NONE. For example, 1 gives
        /// a fillet weld.
        /// </summary>
        private static BaseWeld.WeldTypeEnum GetWeldType(int nType)
        {
            BaseWeld.WeldTypeEnum weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_NONE;
            switch (nType)
            {
                case 0:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_NONE;
                    break;
                case 1:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_FILLET;
                    break;
                case 2:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_BEVEL_GROOVE_SINGLE_V_BUTT;
                    break;
                case 3:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_BEVEL_GROOVE_SINGLE_BEVEL_BUTT;
                    break;
                case 4:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_SQUARE_GROOVE_SQUARE_BUTT;
                    break;
                case 5:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_SINGLE_V_BUTT_WITH_BROAD_ROOT_FACE;
                    break;
                case 6:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_SINGLE_BEVEL_BUTT_WITH_BROAD_ROOT_FACE;
                    break;
                case 7:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_U_GROOVE_SINGLE_U_BUTT;
                    break;
                case 8:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_J_GROOVE_J_BUTT;
                    break;
                case 9:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_FLARE_V_GROOVE;
                    break;
                case 10:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_FLARE_BEVEL_GROOVE;
                    break;
                case 11:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_EDGE_FLANGE;
                    break;
                case 12:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_CORNER_FLANGE;
                    break;
                case 13:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_PLUG;
                    break;
                case 14:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_BEVEL_BACKING;
                    break;
                case 15:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_SPOT;
                    break;
                case 16:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_SEAM;
                    break;
                case 17:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_SLOT;
                    break;
                case 18:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_PARTIAL_PENETRATION_SINGLE_BEVEL_BUTT_PLUS_FILLET;
                    break;
                case 19:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_PARTIAL_PENETRATION_SQUARE_GROOVE_PLUS_FILLET;
                    break;
                case 20:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_MELT_THROUGH;
                    break;
                case 21:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_V_BUTT;
                    break;
                case 22:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_STEEP_FLANKED_BEVEL_GROOVE_SINGLE_BEVEL_BUTT;
                    break;
                case 23:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_EDGE;
                    break;
                case 24:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_ISO_SURFACING;
                    break;
                case 25:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_FOLD;
                    break;
                case 26:
                    weldType = BaseWeld.WeldTypeEnum.WELD_TYPE_INCLINED;
                    break;
                default:
                    break;
            }
            return weldType;
        }

        /// <summary>
        /// Returns the part whose solid reaches lowest in Z. The list must not be empty. Because LT
        /// is strict, the earlier part is kept when values are equal within Compare's tolerance.
        /// </summary>
        private static Part GetLowestPart(List<Part> vParts)
        {
            Part partReturn = vParts[0];
            double dMinHeight = partReturn.GetSolid().MinimumPoint.Z;
            for (int i = 1; i < vParts.Count; i++)
            {
                if (Compare.LT(vParts[i].GetSolid().MinimumPoint.Z, dMinHeight))
                {
                    partReturn = vParts[i];
                    dMinHeight = partReturn.GetSolid().MinimumPoint.Z;
                }
            }

            return partReturn;
        }

        /// <summary>
        /// Keeps the parts from the enumerator that pass the filter file, whose report property
        /// named by the string table equals the expected string after upper-casing, and whose
        /// identifier is not yet in lstSelectedModelObjectIds. Each kept identifier is appended to
        /// that list, so passing the same list to later searches stops a part from being returned
        /// twice.
        /// </summary>
        private static List<Part> FilterTeklaObjectsByPlantID(
            ModelObjectEnumerator modelObjectEnumerator, string strFilterFile,
            ref List<Identifier> lstSelectedModelObjectIds)
        {
            string strReturn = string.Empty;
            List<Part> lstPartResultList = new List<Part>();
            foreach (ModelObject modelObject in modelObjectEnumerator)
            {
                Part part = modelObject as Part;
                if (part == null)
                {
                    continue;
                }

                if (!Operation.ObjectMatchesToFilter(modelObject, strFilterFile))
                {
                    continue;
                }

                // The part is selected before its report property is read. strReturn is reset so
                // that a part without the property compares as an empty string.
                part.Select();
                strReturn = string.Empty;
                part.GetReportProperty(EmbeddedStringTable.GetString(28000), ref strReturn);

                // Only parts whose report value, upper-cased, equals the expected string are kept.
                if (EmbeddedStringTable.GetString(28018) != strReturn.ToUpper())
                {
                    continue;
                }

                if (lstSelectedModelObjectIds.Contains(part.Identifier))
                {
                    continue;
                }

                lstPartResultList.Add(part);
                lstSelectedModelObjectIds.Add(part.Identifier);
            }

            return lstPartResultList;
        }

        /// <summary>
        /// Builds a coordinate system from part1's own: X stays along the part and Y is made
        /// horizontal at right angles to it. For AxisX (1, 0, 0) the swapped vector is (0, -1, 0)
        /// and AxisY becomes (0, 1, 0). If pos lies beyond half the part's length in local X, both
        /// axes are reversed and the origin moves to the far end, so X runs from the end nearer to
        /// pos.
        /// </summary>
        private static CoordinateSystem GetNewCoordSystem(Part part1, Point pos)
        {
            CoordinateSystem coordinateSystem = part1.GetCoordinateSystem();
            Vector axis = coordinateSystem.AxisX;
            axis.Normalize();
            axis = new Vector(axis.Y, -axis.X, 0);
            coordinateSystem.AxisX.Normalize();
            coordinateSystem.AxisY = -1 * axis;

            // part1, pos and the origin are registered before Begin, so pos.X and the solid
            // extents are measured along the part. The origin changed below is converted back by
            // End.
            var setNewPlaneByCoordSystem = new SetPlane(new Model());
            setNewPlaneByCoordSystem.Add(new ModelObject[] { part1 });
            setNewPlaneByCoordSystem.Add(new Point[] { pos, coordinateSystem.Origin });
            setNewPlaneByCoordSystem.Begin(coordinateSystem);
            double length = 0;
            Solid solid = part1.GetSolid();
            // The length comes from the report property when available, otherwise from the solid's
            // X extent in this plane.
            if (!part1.GetReportProperty(EmbeddedStringTable.GetString(27977), ref length))
            {
                length = Math.Abs(solid.MaximumPoint.X - solid.MinimumPoint.X);
            }

            // Example: a part 6000 long picked at local X 4000 exceeds 3000, so the system is
            // flipped to start at the part's maximum X.
            if (Compare.GT(pos.X, length / 2))
            {
                coordinateSystem.AxisX *= -1;
                coordinateSystem.AxisY *= -1;
                coordinateSystem.Origin.X = solid.MaximumPoint.X;
            }
            setNewPlaneByCoordSystem.End();

            return coordinateSystem;
        }

        /// <summary>
        /// Finds the longest part, measuring each by the length report property or, failing that,
        /// the X extent of its solid, and returns it with its length in dOut. The list must not be
        /// empty. If every length is zero or less, the first part and 0 are returned.
        /// </summary>
        private static Part GetMaxSizePart(List<Part> vParts, out double dOut)
        {
            double dMaxX = 0;
            Part partReturn = vParts[0];
            for (int i = 0; i < vParts.Count; i++)
            {
                double vPartSize = 0;
                if (!vParts[i].GetReportProperty(EmbeddedStringTable.GetString(27977), ref vPartSize))
                {
                    Solid solid = vParts[i].GetSolid();
                    vPartSize = Math.Abs(solid.MaximumPoint.X - solid.MinimumPoint.X);
                }

                if (Compare.GT(vPartSize, dMaxX))
                {
                    partReturn = vParts[i];
                    dMaxX = vPartSize;
                }
            }

            dOut = dMaxX;
            return partReturn;
        }

        /// <summary>
        /// Inserts a separate vertical beam 600 units tall at the X midpoint of objPart's start and
        /// end points, at the start point's Y and Z. Its profile, material, name and class come
        /// from the string table.
        /// </summary>
        private static void MainBeamChamfer(Beam objPart)
        {
            Point pointCheck = objPart.StartPoint;
            pointCheck.X = (pointCheck.X + objPart.EndPoint.X) / 2;
            Beam mainBeam = new Beam();
            {
                mainBeam.Profile.ProfileString = EmbeddedStringTable.GetString(27970);
                mainBeam.Material.MaterialString = EmbeddedStringTable.GetString(27987);
                mainBeam.Name = EmbeddedStringTable.GetString(28067);
                mainBeam.Class = EmbeddedStringTable.GetString(28085);
                mainBeam.StartPoint = new Point(pointCheck);
                mainBeam.EndPoint = new Point(pointCheck);
                mainBeam.EndPoint.Z += 600;
                mainBeam.Position.Plane = Position.PlaneEnum.MIDDLE;
                mainBeam.Position.Rotation = Position.RotationEnum.TOP;
                mainBeam.Position.Depth = Position.DepthEnum.MIDDLE;
                mainBeam.Insert();
            }
        }

        /// <summary>
        /// Inserts the main beam between the given points. With no profile in settings, it
        /// generates one whose numeric size is offsetHeight less half the start hand height,
        /// rounded up to a multiple of 10. For example, 213 rounds to 210, which is below 213, so
        /// 220 is used. On a failed insert it returns a new, uninserted Beam, which callers still
        /// use.
        /// </summary>
        private Beam InstallBeamFromOffsetHeight(Point startPoint, Point endPoint, double offsetHeight)
        {
            Beam objNewMainBeam = new Beam();
            if (settings.MainBeamProfile != "")
            {
                objNewMainBeam.Profile.ProfileString = settings.MainBeamProfile;
            }
            else
            {
                offsetHeight = offsetHeight - startProfileHeight / 2;

                var divideHeight = Math.Round(offsetHeight / 10d);
                divideHeight *= 10;
                if (divideHeight < offsetHeight)
                {
                    divideHeight += 10;
                }

                // The profile string is built from a prefix from the string table, the rounded
                // size, a separator from the table and the fixed value 10.
                objNewMainBeam.Profile.ProfileString = EmbeddedStringTable.GetString(28083) + divideHeight.ToString() + EmbeddedStringTable.GetString(28081) + 10.ToString();
            }

            objNewMainBeam.Material.MaterialString = settings.MainBeamMaterial;
            objNewMainBeam.Name = settings.NameMBeam;
            objNewMainBeam.Class = settings.ClassMBeam;
            objNewMainBeam.StartPoint = startPoint;
            objNewMainBeam.EndPoint = endPoint;
            objNewMainBeam.Position.Plane = Position.PlaneEnum.RIGHT;
            objNewMainBeam.Position.Rotation = Position.RotationEnum.TOP;
            objNewMainBeam.Position.Depth = Position.DepthEnum.FRONT;
            objNewMainBeam.PartNumber.Prefix = settings.PrefixMainBeam;
            objNewMainBeam.PartNumber.StartNumber = settings.StartNumMBeam;
            objNewMainBeam.AssemblyNumber.Prefix = settings.Prefix2MainBeam;
            objNewMainBeam.AssemblyNumber.StartNumber = settings.StartNum2MBeam;
            if (!objNewMainBeam.Insert())
            {
                return new Beam();
            }
            // The comment user property is set only after a successful insert.
            objNewMainBeam.SetUserProperty(EmbeddedStringTable.GetString(28043), settings.CommentMBeam);

            return objNewMainBeam;
        }

        /// <summary>
        /// Inserts one support hand with the start or end hand profile and rotation flag. Plane,
        /// rotation and depth default to LEFT, BELOW and BEHIND. Endings without a border part use
        /// FRONT and LEFT when rotated, or RIGHT and TOP otherwise; other endings switch to BACK
        /// and RIGHT when rotated. Depth stays BEHIND in every case. A failed insert returns an
        /// uninserted Beam.
        /// </summary>
        private Beam InstallSupportHandBeam(Point startPoint, Point endPoint, bool useStartProfile,
            Constants.SupportHandEnding handEnding)
        {
            Beam objNewSupportBeam = new Beam();
            bool isMirror;
            if (useStartProfile)
            {
                objNewSupportBeam.Profile.ProfileString = settings.SupHandProfileStart;
                isMirror = settings.SupHandRotateStart;
            }
            else
            {
                objNewSupportBeam.Profile.ProfileString = settings.SupHandProfileEnd;
                isMirror = settings.SupHandRotateEnd;
            }

            objNewSupportBeam.Material.MaterialString = settings.SupHandMaterial;
            objNewSupportBeam.Name = settings.NameSupHand;
            objNewSupportBeam.Class = settings.ClassSupHand;
            objNewSupportBeam.StartPoint = startPoint;
            objNewSupportBeam.EndPoint = endPoint;
            objNewSupportBeam.Position.Plane = Position.PlaneEnum.LEFT;
            objNewSupportBeam.Position.Rotation = Position.RotationEnum.BELOW;
            objNewSupportBeam.Position.Depth = Position.DepthEnum.BEHIND;
            objNewSupportBeam.PartNumber.Prefix = settings.PrefixSupHand;
            objNewSupportBeam.PartNumber.StartNumber = settings.StartNumSHand;
            objNewSupportBeam.AssemblyNumber.Prefix = settings.Prefix2SupHand;
            objNewSupportBeam.AssemblyNumber.StartNumber = settings.StartNum2SHand;

            if (Constants.WithoutBorderPart.Contains(handEnding))
            {
                if (isMirror)
                {
                    objNewSupportBeam.Position.Rotation = Position.RotationEnum.FRONT;
                    objNewSupportBeam.Position.Plane = Position.PlaneEnum.LEFT;
                }
                else
                {
                    objNewSupportBeam.Position.Plane = Position.PlaneEnum.RIGHT;
                    objNewSupportBeam.Position.Rotation = Position.RotationEnum.TOP;
                }
            }
            else if (isMirror)
            {
                objNewSupportBeam.Position.Rotation = Position.RotationEnum.BACK;
                objNewSupportBeam.Position.Plane = Position.PlaneEnum.RIGHT;
            }

            if (!objNewSupportBeam.Insert())
            {
                return new Beam();
            }
            objNewSupportBeam.SetUserProperty(EmbeddedStringTable.GetString(28043), settings.CommentSupHand);

            return objNewSupportBeam;
        }

        /// <summary>
        /// Computes and inserts one support hand centred on point, where length is half the hand
        /// length, and may add a cut into a border part and a point load. With End settings the X
        /// shift mainBeamThickness + SupHandOffsetCenterEnd is added; with Start settings
        /// mainBeamThickness + SupHandOffsetC is subtracted. Example: point.X 1000, length 300,
        /// thickness 10 and zero offsets give 1310 and 710, or 1290 and 690 with Start settings.
        /// The endpoints are swapped when the ending lacks a border part and the hand is not
        /// rotated, or has one and is rotated.
        /// </summary>
        private Beam InstallSupportHand(double length, ref Point point, double height,
            SetPlane setplane, bool useEndSettings, bool withLoad, bool addToHandPlane, ref SetPlane handPlane)
        {
            Beam objNewSupportBeamPart = new Beam();
            Point startPoint = new Point();
            Point endPoint = new Point();
            bool isStartProfile = !useEndSettings;

            var lstContourPoints = new List<ContourPoint>();
            Constants.SupportHandEnding handEnding;
            if (useEndSettings)
            {
                startPoint = new Point(point.X + length + mainBeamThickness + settings.SupHandOffsetCenterEnd, point.Y, height);
                endPoint = new Point(point.X - length + mainBeamThickness + settings.SupHandOffsetCenterEnd, point.Y, height);
                handEnding = settings.SupHandEndEnding;

                // Endings with a border part keep the given height plus the upward offset. Endings
                // without one get their height from point.Z further below.
                if (!Constants.WithoutBorderPart.Contains(handEnding))
                {
                    startPoint.Z += settings.SupHandOffsetUpEnd;
                    endPoint.Z += settings.SupHandOffsetUpEnd;
                }

                // Cuts a notch into startBorderPart above its top. The contour runs from the
                // border part's maximum Y to y, just inside the hand, 5 above the part's top. In X
                // it reaches either SupHandEndOutCutLength beyond the hand's other end for small
                // cuts, or the part's minimum X. The plate thickness is z less the part's bottom,
                // plus 5 in CreateContourPlate, which exceeds the part's height.
                if (Constants.CutWithBorderPart.Contains(handEnding))
                {
                    Solid objSolid = startBorderPart.GetSolid();
                    Point maxPoint = objSolid.MaximumPoint;
                    double y = point.Y - endProfileThickness - settings.SupHandOffsetR;
                    double x = startPoint.X + settings.SupHandEndInCutLength;
                    double z = maxPoint.Z + 5;

                    lstContourPoints.Add(new ContourPoint(new Point(x, maxPoint.Y, z), null));
                    lstContourPoints.Add(new ContourPoint(new Point(x, y, z), null));
                    if (handEnding == Constants.SupportHandEnding.SmallCut ||
                        handEnding == Constants.SupportHandEnding.SmallCutWithExactPoint)
                    {
                        x = endPoint.X - settings.SupHandEndOutCutLength;
                        lstContourPoints.Add(new ContourPoint(new Point(x, y, z), null));
                        lstContourPoints.Add(new ContourPoint(new Point(x, maxPoint.Y, z), null));
                    }
                    else
                    {
                        x = objSolid.MinimumPoint.X;
                        lstContourPoints.Add(new ContourPoint(new Point(x, y, z), null));
                        lstContourPoints.Add(new ContourPoint(new Point(x, maxPoint.Y, z), null));
                    }
                    CreateContourPlate(lstContourPoints, new List<Part> { startBorderPart }, z - objSolid.MinimumPoint.Z);
                }
                else if (Constants.WithoutBorderPart.Contains(handEnding))
                {
                    var dHeight = endProfileHeight;
                    startPoint.Z = point.Z + settings.SupHandOffsetR + dHeight;
                    endPoint.Z = point.Z + settings.SupHandOffsetR + dHeight;

                    if (!settings.SupHandRotateEnd)
                    {
                        Point ppTemp = new Point(startPoint);
                        startPoint = new Point(endPoint);
                        endPoint = ppTemp;
                    }
                }

                if (settings.SupHandRotateEnd && !Constants.WithoutBorderPart.Contains(handEnding))
                {
                    Point ppTemp = new Point(startPoint);
                    startPoint = new Point(endPoint);
                    endPoint = ppTemp;
                }
            }
            else
            {
                startPoint = new Point(point.X + length - mainBeamThickness - settings.SupHandOffsetC, point.Y, height);
                endPoint = new Point(point.X - length - mainBeamThickness - settings.SupHandOffsetC, point.Y, height);
                handEnding = settings.SupHandStartEnding;
                if (!Constants.WithoutBorderPart.Contains(handEnding))
                {
                    startPoint.Z += settings.SupHandOffsetUpStart;
                    endPoint.Z += settings.SupHandOffsetUpStart;
                }

                // The same notch for endBorderPart on the Start side. x starts SupHandOutCutLength
                // beyond the hand's start for small cuts, or at the part's maximum X, and ends
                // SupHandInCutLength past the hand's end.
                if (Constants.CutWithBorderPart.Contains(handEnding))
                {
                    Point maxPoint = endBorderPart.GetSolid().MaximumPoint;
                    double y = point.Y - startProfileThickness - settings.SupHandOffsetL;
                    double z = maxPoint.Z + 5;
                    double x;

                    if (handEnding == Constants.SupportHandEnding.SmallCut ||
                        handEnding == Constants.SupportHandEnding.SmallCutWithExactPoint)
                    {
                        x = startPoint.X + settings.SupHandOutCutLength;
                        lstContourPoints.Add(new ContourPoint(new Point(x, maxPoint.Y, z), null));
                        lstContourPoints.Add(new ContourPoint(new Point(x, y, z), null));
                    }
                    else
                    {
                        x = maxPoint.X;
                        lstContourPoints.Add(new ContourPoint(new Point(x, maxPoint.Y, z), null));
                        lstContourPoints.Add(new ContourPoint(new Point(x, y, z), null));
                    }

                    x = endPoint.X - settings.SupHandInCutLength;
                    lstContourPoints.Add(new ContourPoint(new Point(x, y, z), null));
                    lstContourPoints.Add(new ContourPoint(new Point(x, maxPoint.Y, z), null));

                    CreateContourPlate(lstContourPoints, new List<Part> { endBorderPart }, z - endBorderPart.GetSolid().MinimumPoint.Z);
                }
                else if (Constants.WithoutBorderPart.Contains(handEnding))
                {
                    var dHeight = startProfileHeight;
                    startPoint.Z = point.Z + settings.SupHandOffsetL + dHeight;
                    endPoint.Z = point.Z + settings.SupHandOffsetL + dHeight;

                    if (!settings.SupHandRotateStart)
                    {
                        Point ppTemp = new Point(startPoint);
                        startPoint = new Point(endPoint);
                        endPoint = ppTemp;
                    }
                }

                if (settings.SupHandRotateStart && !Constants.WithoutBorderPart.Contains(handEnding))
                {
                    Point ppTemp = new Point(startPoint);
                    startPoint = new Point(endPoint);
                    endPoint = ppTemp;
                }
            }

            // The final endpoints are registered with the work plane before the hand is inserted.
            setplane.Add(new Point[] { startPoint, endPoint });

            objNewSupportBeamPart = InstallSupportHandBeam(startPoint, endPoint, isStartProfile, handEnding);

            // With a perpendicular cut the caller has a separate hand plane begun, and the hand
            // joins it.
            if (addToHandPlane)
            {
                handPlane.Add(new ModelObject[] { objNewSupportBeamPart });
            }

            // A point load is added when withLoad is set and CreatePointLoad equals 0. It is
            // lowered by the profile thickness, or by its height for endings without a border
            // part, and offset by half the profile width.
            if (withLoad && settings.CreatePointLoad == 0)
            {
                double dSub = isStartProfile ? startProfileThickness : endProfileThickness;
                if (Constants.WithoutBorderPart.Contains(handEnding))
                {
                    dSub = isStartProfile ? startProfileHeight : endProfileHeight;
                }

                LoadPoint loadPoint = InstallLoadPoint(startPoint, endPoint, isStartProfile ? startProfileWidth : endProfileWidth, objNewSupportBeamPart.Identifier, dSub);
                setplane.Add(new ModelObject[] { loadPoint });
            }

            return objNewSupportBeamPart;
        }

        /// <summary>
        /// Builds the trimming plane at the first point of lineSegment and applies it to every
        /// trimmed beam. When the first point's X is at most half of length, AxisX points down and
        /// AxisY toward -Y; with MainBeamCross, AxisY runs along the segment, turned toward -Y.
        /// Otherwise AxisX points toward -Y and AxisY down. Beams whose minimum X lies below the
        /// origin's X get a CutPlane, the rest a Fitting. Example: length 6000 with first point X
        /// 1200 chooses the first pair of axes.
        /// </summary>
        private Plane SetPosPlane(LineSegment lineSegment, double length, ref SetPlane setplane)
        {
            Plane updatePlane = new Plane();
            Point origin = lineSegment.Point1;
            if (Compare.LE(firstPoint.X, length / 2))
            {
                updatePlane.AxisY = new Vector(0, -100, 0);
                updatePlane.AxisX = new Vector(0, 0, -100);
                if (settings.MainBeamCross)
                {
                    Vector vector = new Vector(lineSegment.Point2 - lineSegment.Point1);
                    vector.Normalize(100);
                    if (Compare.GT(vector.Y, 0))
                    {
                        vector *= -1;
                    }
                    updatePlane.AxisY = vector;
                }
            }
            else
            {
                updatePlane.AxisX = new Vector(0, -100, 0);
                updatePlane.AxisY = new Vector(0, 0, -100);
            }

            updatePlane.Origin = origin;
            for (int i = 0; i < trimmedBeams.Count; i++)
            {
                if (Compare.GT(origin.X, trimmedBeams[i].GetSolid().MinimumPoint.X))
                {
                    CutPlane cutPlane = new CutPlane();
                    cutPlane.Father = trimmedBeams[i];
                    cutPlane.Plane = updatePlane;
                    cutPlane.Insert();
                    setplane.Add(new ModelObject[] { cutPlane });
                }
                else
                {
                    Fitting objFitting = new Fitting();
                    objFitting.Father = trimmedBeams[i];
                    objFitting.Plane = updatePlane;
                    objFitting.Insert();
                    setplane.Add(new ModelObject[] { objFitting });
                }
            }
            return updatePlane;
        }

        /// <summary>
        /// Cuts each father part with a temporary contour plate, then deletes the plate whether or
        /// not its insert succeeded. The BooleanParts are inserted only when the plate was
        /// inserted. The plate thickness is dBottomOffSet plus 5, written with a dot as the decimal
        /// mark even in cultures that print a comma: 37.5 becomes the profile string 42.5.
        /// </summary>
        private void CreateContourPlate(List<ContourPoint> Points, List<Part> vFatherParts,
            double dBottomOffSet)
        {
            ContourPlate contourPlate = new ContourPlate();
            foreach (ContourPoint contourPoint in Points)
            {
                contourPlate.Contour.ContourPoints.Add(contourPoint);
            }

            contourPlate.Class = EmbeddedStringTable.GetString(28035);
            dBottomOffSet = dBottomOffSet + 5;
            contourPlate.Profile.ProfileString = dBottomOffSet.ToString().Replace(',', '.');
            contourPlate.Position.Depth = Position.DepthEnum.BEHIND;
            if (contourPlate.Insert())
            {
                for (int i = 0; i < vFatherParts.Count; i++)
                {
                    BooleanPart booleanPart = new BooleanPart();
                    booleanPart.Father = vFatherParts[i];
                    booleanPart.SetOperativePart(contourPlate);
                    booleanPart.Insert();
                }
            }
            contourPlate.Delete();
        }

        /// <summary>
        /// Reads one dimension of a profile. It first takes the value of the first catalog
        /// parameter whose symbol equals compareSymbol or splitSymbol. If the profile is not found
        /// or the value is zero or less, it parses the profile string instead, split on '*', '/'
        /// and '-'. For two of the symbols the last token is parsed; for the others, the digits of
        /// the first or second token are joined and parsed. A failed parse gives 0. Example:
        /// A12*150 yields 150 by the last-token rule and 12 by the digit rule, and 12.5 reads as
        /// 125.
        /// </summary>
        private double GetSectionDepth(string profileString, string compareSymbol, string splitSymbol = "")
        {
            double height = -1;
            LibraryProfileItem libraryProfileItem = new LibraryProfileItem();
            if (libraryProfileItem.Select(profileString))
            {
                foreach (ProfileItemParameter ProfileItem in libraryProfileItem.aProfileItemParameters)
                {
                    if (ProfileItem.Symbol == compareSymbol || ProfileItem.Symbol == splitSymbol)
                    {
                        height = ProfileItem.Value;
                        break;
                    }
                }
            }

            if (Compare.LE(height, 0))
            {
                string[] strA = profileString.Split('*', '/', '-');
                if (compareSymbol == EmbeddedStringTable.GetString(28060) || compareSymbol == EmbeddedStringTable.GetString(23908))
                {
                    double.TryParse(strA[strA.Length - 1], out height);
                }
                else
                {
                    string sHeight = string.Empty;
                    string sizeToken;
                    if (compareSymbol == EmbeddedStringTable.GetString(23826) || strA.Length <= 2)
                    {
                        sizeToken = strA[0];
                    }
                    else
                    {
                        sizeToken = strA[1];
                    }

                    for (int i = 0; i < sizeToken.Length; i++)
                    {
                        if (digits.Contains(sizeToken[i]))
                        {
                            sHeight += sizeToken[i].ToString();
                        }
                    }
                    double.TryParse(sHeight, out height);
                }
            }
            return height;
        }

        /// <summary>
        /// Inserts a weld with beam1 as the main object and beam2 as the secondary, taking every
        /// value from the welding settings. The integer flags map as follows: AroundWeld when
        /// WeldingEdge is 0, and ShopWeld and ConnectAssemblies when their settings are 1.
        /// </summary>
        private Weld CreateWeld(Beam beam1, Beam beam2)
        {
            Weld objWeld = new Weld();
            {
                objWeld.MainObject = beam1;
                objWeld.SecondaryObject = beam2;
                objWeld.SizeAbove = settings.WeldingSizeAbove;
                objWeld.SizeBelow = settings.WeldingSizeBelow;
                objWeld.TypeAbove = GetWeldType(settings.WeldingTypeAbove);
                objWeld.TypeBelow = GetWeldType(settings.WeldingTypeBelow);
                objWeld.AngleAbove = settings.WeldingAngleAbove;
                objWeld.AngleBelow = settings.WeldingAngleBelow;
                objWeld.ContourAbove = (BaseWeld.WeldContourEnum)settings.WeldingContourAbove;
                objWeld.ContourBelow = (BaseWeld.WeldContourEnum)settings.WeldingContourBelow;
                objWeld.FinishAbove = (BaseWeld.WeldFinishEnum)settings.WeldingFinishAbove;
                objWeld.FinishBelow = (BaseWeld.WeldFinishEnum)settings.WeldingFinishBelow;
                objWeld.LengthAbove = settings.WeldingLengthAbove;
                objWeld.LengthBelow = settings.WeldingLengthBelow;
                objWeld.PitchAbove = settings.WeldingPitchAbove;
                objWeld.PitchBelow = settings.WeldingPitchBelow;
                objWeld.AroundWeld = settings.WeldingEdge == 0;
                objWeld.ShopWeld = settings.WeldingShop == 1;
                objWeld.RootFaceAbove = settings.WeldingRFT;
                objWeld.RootFaceBelow = settings.WeldingRFT;
                // With stitching on, pitches on both sides give a staggered weld, one pitch gives
                // a chain weld and none a continuous weld. Without stitching, any pitch gives a
                // chain weld. Pitches are tested against zero with Compare's tolerance.
                if (settings.WeldingStitch == 1)
                {
                    if (Compare.NE(objWeld.PitchAbove, 0) && Compare.NE(objWeld.PitchBelow, 0))
                    {
                        objWeld.IntermittentType = BaseWeld.WeldIntermittentTypeEnum.STAGGERED_INTERMITTENT;
                    }
                    else if (Compare.NE(objWeld.PitchAbove, 0) || Compare.NE(objWeld.PitchBelow, 0))
                    {
                        objWeld.IntermittentType = BaseWeld.WeldIntermittentTypeEnum.CHAIN_INTERMITTENT;
                    }
                    else
                    {
                        objWeld.IntermittentType = BaseWeld.WeldIntermittentTypeEnum.CONTINUOUS;
                    }
                }
                else
                {
                    if (Compare.NE(objWeld.PitchAbove, 0) || Compare.NE(objWeld.PitchBelow, 0))
                    {
                        objWeld.IntermittentType = BaseWeld.WeldIntermittentTypeEnum.CHAIN_INTERMITTENT;
                    }
                    else
                    {
                        objWeld.IntermittentType = BaseWeld.WeldIntermittentTypeEnum.CONTINUOUS;
                    }
                }
                objWeld.ReferenceText = settings.WeldingText;
                objWeld.EffectiveThroatAbove = settings.WeldingEfThroat;
                objWeld.EffectiveThroatBelow = settings.WeldingEfThroat;
                objWeld.RootOpeningAbove = settings.WeldingRootOpening;
                objWeld.RootOpeningBelow = settings.WeldingRootOpening;
                objWeld.ConnectAssemblies = settings.WeldingConnect == 1;
                objWeld.Position = Weld.WeldPositionEnum.WELD_POSITION_MINUS_X;
                objWeld.Insert();
            }

            return objWeld;
        }

        /// <summary>
        /// Inserts a point load tied to the hand by FatherId. It sits at the middle of the hand in
        /// X, half the profile width toward -Y from the start point, and dHeight below it. The Z
        /// force is MagnitudeZ times 1000, so a setting of 2.5 gives 2500. The bounding box,
        /// spanning, weight and axis values are fixed.
        /// </summary>
        private LoadPoint InstallLoadPoint(Point startPoint, Point endPoint, double dContourBeamWidth,
            Identifier identifier, double dHeight)
        {
            #region Create Load
            LoadPoint objLoad = new LoadPoint
            {
                Position = new Point((startPoint.X + endPoint.X) / 2, startPoint.Y - dContourBeamWidth / 2, startPoint.Z - dHeight),
                P = new Vector(0, 0, settings.MagnitudeZ * 1000),
                Moment = new Vector(0, 0, 0)
            };
            objLoad.FatherId = identifier;
            objLoad.AutomaticPrimaryAxisWeight = true;
            objLoad.BoundingBoxDx = 500;
            objLoad.BoundingBoxDy = 500;
            objLoad.BoundingBoxDz = 500;
            objLoad.LoadDispersionAngle = 0;
            objLoad.PartNames = Load.LoadPartNamesEnum.LOAD_PART_NAMES_EXCLUDE;
            objLoad.PrimaryAxisDirection = new Vector(1, 0, 0);
            objLoad.Spanning = (Load.LoadSpanningEnum)2;
            objLoad.Weight = 0.5;
            objLoad.CreateFixedSupportConditionsAutomatically = false;
            objLoad.Insert();
            #endregion

            return objLoad;
        }

        /// <summary>
        /// Returns the unit search direction and the two corners of a bounding box around the
        /// picked points. Without isTwoWay, the direction runs from point1 to point2 and the box
        /// reaches LeftLevelLimit before point1 and RightLevelLimit past point2. With isTwoWay,
        /// only the Y part is kept and turned toward -Y, outPoint1 is the high-Y corner, and the
        /// larger X is widened by 500. The top lies TopLevelLimit above point1 and the bottom
        /// BottomLevelLimit below it.
        /// </summary>
        private Vector GetWidthDirectionByPoints(Point point1, Point point2, bool isTwoWay, out Point outPoint1, out Point outPoint2)
        {
            Vector widthDirection = new Vector(point2 - point1);
            if (isTwoWay)
            {
                widthDirection.X = 0;
                widthDirection.Z = 0;
            }
            widthDirection.Normalize();

            double dAddWidthX;
            double dSubtractWidthX;
            // Example: point1 (0, 0, 0) and point2 (100, 1000, 0) with limits L, R, T and B give
            // direction (0, -1, 0), outPoint1 (600, 1000 + L, T) and outPoint2 (0, -R, -B). For
            // points at equal Y there is no Y part to keep.
            if (isTwoWay && Compare.LT(point1.Y, point2.Y))
            {
                widthDirection *= -1;
                dAddWidthX = point2.X;
                dSubtractWidthX = point1.X;
                if (Compare.GT(dAddWidthX, dSubtractWidthX))
                {
                    dAddWidthX += 500;
                }
                else
                {
                    dSubtractWidthX += 500;
                }

                outPoint1 = new Point(dAddWidthX, point2.Y, point1.Z + settings.TopLevelLimit)
                    - widthDirection * settings.LeftLevelLimit;
                outPoint2 = new Point(dSubtractWidthX, point1.Y, point1.Z - settings.BottomLevelLimit)
                    + widthDirection * settings.RightLevelLimit;
                return widthDirection;
            }

            dAddWidthX = point1.X;
            dSubtractWidthX = point2.X;
            if (isTwoWay)
            {
                if (Compare.GT(dAddWidthX, dSubtractWidthX))
                {
                    dAddWidthX += 500;
                }
                else
                {
                    dSubtractWidthX += 500;
                }
            }

            outPoint1 = new Point(dAddWidthX, point1.Y, point1.Z + settings.TopLevelLimit)
                - widthDirection * settings.LeftLevelLimit;
            outPoint2 = new Point(dSubtractWidthX, point2.Y, point1.Z - settings.BottomLevelLimit)
                + widthDirection * settings.RightLevelLimit;

            return widthDirection;
        }

        /// <summary>
        /// Finds the parts between the two points in two passes. A first box in global coordinates
        /// only serves to find the longest part, whose system from GetNewCoordSystem becomes the
        /// coordinateSystem output. The parts are then searched again with the two-way box in that
        /// system. With a missing point, or no part in the first pass, it returns an empty list and
        /// a null coordinateSystem.
        /// </summary>
        private List<Part> GetOverlapPartsByPoints(Point point1, Point point2,
            out List<Identifier> parts, out CoordinateSystem coordinateSystem)
        {
            parts = new List<Identifier>();
            List<Part> lstFilter = new List<Part>();
            coordinateSystem = null;
            if (point1 == null || point2 == null)
            {
                return lstFilter;
            }

            Point outPoint1, outPoint2;
            GetWidthDirectionByPoints(point1, point2, false, out outPoint1, out outPoint2);

            lstFilter = FilterTeklaObjectsByPlantID(new Model().GetModelObjectSelector().GetObjectsByBoundingBox(outPoint1,
                outPoint2), settings.StandardFilter, ref parts);

            if (lstFilter.Count <= 0)
            {
                return lstFilter;
            }

            double maxSize;
            Part partMax = GetMaxSizePart(lstFilter, out maxSize);

            SetPlane setplane = new SetPlane(settings.Model);
            setplane.Add(new Point[] { point1, point2 });
            coordinateSystem = GetNewCoordSystem(partMax, point1);
            setplane.Begin(coordinateSystem);
            // The first pass's identifiers are cleared so they do not exclude parts from the
            // second search. parts then holds the identifiers of the returned parts.
            parts.Clear();
            lstFilter.Clear();

            GetWidthDirectionByPoints(point1, point2, true, out outPoint1, out outPoint2);
            lstFilter = FilterTeklaObjectsByPlantID(new Model().GetModelObjectSelector().GetObjectsByBoundingBox(outPoint1,
                outPoint2), settings.StandardFilter, ref parts);

            setplane.Add(lstFilter);

            setplane.End();
            return lstFilter;
        }

        /// <summary>
        /// Looks for the nearest neighbouring part on each side of the run, in a box 2000 deep
        /// beyond the high-Y end and another beyond the low-Y end. identifiers holds the run's
        /// parts and collects each found part, so neither search returns a run part and the second
        /// cannot return the first's result. partMin is the lowest-Y part beyond the high end, and
        /// partMax the highest-Y part beyond the low end: each is the one closest to the run.
        /// Either stays null when its box is empty.
        /// </summary>
        private void GetBeamMinMaxParts(Point point1, Point point2, List<Identifier> identifiers, out Part partMin, out Part partMax)
        {
            partMin = null;
            partMax = null;

            if (point1 == null || point2 == null)
            {
                return;
            }

            Point outPoint1, outPoint2;
            Vector widthDirection = GetWidthDirectionByPoints(point1, point2, true, out outPoint1, out outPoint2);
            // pointMax lies 2000 beyond outPoint1 in Y, at the bottom corner's Z, so the box spans
            // the full height.
            Point pointMax = outPoint1 - widthDirection * 2000;

            pointMax.Z = outPoint2.Z;

            List<Part> lstFilter = FilterTeklaObjectsByPlantID(
                new Model().GetModelObjectSelector().GetObjectsByBoundingBox(outPoint1, pointMax), settings.StandardFilter,
                ref identifiers);

            // Sorting is needed only with two or more parts; an empty box leaves partMin null.
            if (lstFilter.Count > 1)
            {
                lstFilter.Sort(AssemblyPartSort);
            }
            if (lstFilter.Count > 0)
            {
                partMin = lstFilter[0];
            }

            Point pointMin = outPoint2 + widthDirection * 2000;

            pointMin.Z = outPoint1.Z;

            List<Part> lstFilter2 = FilterTeklaObjectsByPlantID(
                new Model().GetModelObjectSelector().GetObjectsByBoundingBox(outPoint2,
                pointMin), settings.StandardFilter, ref identifiers);

            if (lstFilter2.Count > 1)
            {
                lstFilter2.Sort(AssemblyPartSort);
            }
            if (lstFilter2.Count > 0)
            {
                partMax = lstFilter2[lstFilter2.Count - 1];
            }
        }

        /// <summary>
        /// Reads the two points from the inputs and repeats the part search with the border-part
        /// fallback. Any exception there, such as an input that is not a Point, makes it return
        /// false.
        /// </summary>
        private bool GetBeamsFromPoints(List<InputDefinition> input, out CoordinateSystem coordinateSystem)
        {
            coordinateSystem = null;
            try
            {
                firstPoint = (Point)input[0].GetInput();
                secondPoint = (Point)input[1].GetInput();

                trimmedBeams = GetLineBeamsFromPoints(firstPoint, secondPoint, out firstBorderPart, out secondBorderPart, out coordinateSystem, true);
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the overlap search, then, inside the returned coordinate system, sorts the parts by
        /// lowest Y and looks for the border parts. With bOnlyLineBeams set, a missing part1 falls
        /// back to the highest-Y part of the run and a missing part2 to the lowest-Y one; callers
        /// detect this by comparing identifiers.
        /// </summary>
        private List<Part> GetLineBeamsFromPoints(Point point1, Point point2, out Part part1, out Part part2,
            out CoordinateSystem coordinateSystem, bool bOnlyLineBeams = false)
        {
            List<Identifier> identifiers;
            List<Part> tempParts = GetOverlapPartsByPoints(point1, point2,
              out identifiers, out coordinateSystem);

            SetPlane setplane = new SetPlane(settings.Model);
            setplane.Add(new Point[] { point1, point2 });
            setplane.Add(tempParts);
            setplane.Begin(coordinateSystem);

            tempParts.Sort(AssemblyPartSort);
            GetBeamMinMaxParts(point1, point2, identifiers, out part1, out part2);

            if (bOnlyLineBeams)
            {
                if (part1 == null)
                {
                    part1 = tempParts[tempParts.Count - 1];
                }
                if (part2 == null)
                {
                    part2 = tempParts[0];
                }
                setplane.Add(new ModelObject[] { part1 });
                setplane.Add(new ModelObject[] { part2 });
            }

            setplane.End();

            return tempParts;
        }

        /// <summary>
        /// Derives the thicknesses, heights and widths that later steps use for offsets. Each
        /// thickness starts at its default and keeps it when the profile yields zero or less. When
        /// a hand is rotated, its height and width are exchanged, so a 100 by 50 profile becomes
        /// height 50 and width 100.
        /// </summary>
        private void SetPointsAccordingLine()
        {
            mainBeamThickness = Constants.DefaultMainBeamThickness;
            startProfileThickness = 10;
            endProfileThickness = 10;
            if (settings.MainBeamProfile != "")
            {
                mainBeamThickness = GetSectionDepth(settings.MainBeamProfile, EmbeddedStringTable.GetString(28060), EmbeddedStringTable.GetString(23908));
            }
            if (Compare.LE(mainBeamThickness, 0))
            {
                mainBeamThickness = Constants.DefaultMainBeamThickness;
            }
            startProfileThickness = GetSectionDepth(settings.SupHandProfileStart, EmbeddedStringTable.GetString(28060), EmbeddedStringTable.GetString(23908));
            if (Compare.LE(startProfileThickness, 0))
            {
                startProfileThickness = 10;
            }
            endProfileThickness = GetSectionDepth(settings.SupHandProfileEnd, EmbeddedStringTable.GetString(28060), EmbeddedStringTable.GetString(23908));
            if (Compare.LE(endProfileThickness, 0))
            {
                endProfileThickness = 10;
            }

            startProfileHeight = GetSectionDepth(settings.SupHandProfileStart, EmbeddedStringTable.GetString(23826));
            startProfileWidth = GetSectionDepth(settings.SupHandProfileStart, EmbeddedStringTable.GetString(23915));
            if (settings.SupHandRotateStart)
            {
                if (Compare.NE(startProfileWidth, startProfileHeight))
                {
                    double dTemp = startProfileHeight;
                    startProfileHeight = startProfileWidth;
                    startProfileWidth = dTemp;
                }
            }

            endProfileHeight = GetSectionDepth(settings.SupHandProfileEnd, EmbeddedStringTable.GetString(23826));
            endProfileWidth = GetSectionDepth(settings.SupHandProfileEnd, EmbeddedStringTable.GetString(23915));
            if (settings.SupHandRotateEnd)
            {
                if (Compare.NE(endProfileHeight, endProfileWidth))
                {
                    var dChangeTemp = endProfileHeight;
                    endProfileHeight = endProfileWidth;
                    endProfileWidth = dChangeTemp;
                }
            }
        }

        /// <summary>
        /// Builds the line where the trimmed beams are cut. It starts at the first point moved +X
        /// by MainBeamOffset plus mainBeamThickness. With MainBeamCross it ends at the second point
        /// moved the same way, at the start's Z; otherwise it ends 100 toward -Y. Example: first
        /// point (500, 1200, 0), offset 20 and thickness 10 give (530, 1200, 0) and, without cross,
        /// (530, 1100, 0). dMaxSize returns the longest trimmed part's length.
        /// </summary>
        private LineSegment CalculatePlateLine(out double dMaxSize)
        {
            GetMaxSizePart(trimmedBeams, out dMaxSize);

            Point measurePoint1 = new Point(firstPoint.X + (settings.MainBeamOffset + mainBeamThickness), firstPoint.Y, firstPoint.Z);
            Point measurePoint2;
            if (settings.MainBeamCross)
            {
                measurePoint2 = new Point(secondPoint.X + settings.MainBeamOffset + mainBeamThickness, secondPoint.Y, measurePoint1.Z);
            }
            else
            {
                measurePoint2 = new Point(measurePoint1.X, measurePoint1.Y - 100, measurePoint1.Z);
            }

            return new LineSegment(measurePoint1, measurePoint2);
        }

        /// <summary>
        /// Computes both ends of the support beam. Each end's Y comes from its border part, the
        /// picked points or the cut and offset settings; with MainBeamCross, the end is moved onto
        /// the line through the picked points. The first side uses firstBorderPart with the Start
        /// hand settings, and the second uses secondBorderPart with the End settings. The returned
        /// start point is the one with the lower Y, and the border parts are assigned to match.
        /// </summary>
        private Point CalculateSupportBeamStartPoint(ref SetPlane setplane, out Point pointToSupportBeam,
            out bool isEndPerpendicular, out bool isStartPerpendicular)
        {
            Point measurePoint1 = null;
            pointToSupportBeam = null;
            // The support beam ends sit mainBeamThickness below the bottom of the lowest trimmed
            // part.
            double offsetHeight = GetLowestPart(trimmedBeams).GetSolid().MinimumPoint.Z - mainBeamThickness;
            Vector widthDirection = new Vector();
            isEndPerpendicular = false;
            isStartPerpendicular = false;

            if (settings.MainBeamCross)
            {
                // With MainBeamCross the line is flattened to Z 0 and turned so its X is not
                // positive. widthDirection is its horizontal normal, which the perpendicular-cut
                // shift uses.
                directionLine = new Line(firstPoint, secondPoint);
                if (Compare.GT(directionLine.Direction.X, 0))
                {
                    directionLine.Direction *= -1;
                }
                directionLine.Direction.Z = 0;

                directionLine.Origin.Z = 0;

                widthDirection = directionLine.Direction.GetNormal();
                widthDirection = new Vector(widthDirection.Y, -widthDirection.X, 0);
            }

            endBorderPart = firstBorderPart;
            Solid minPartSolid = endBorderPart.GetSolid();
            double dOffset;
            // When firstBorderPart is the run's own last part, because no neighbour was found, the
            // run's far face at maximum Y is used; otherwise the neighbour's near face at minimum
            // Y is used. The GUID test applies only when the GUID is set.
            if (firstBorderPart.Identifier.ID == trimmedBeams[trimmedBeams.Count - 1].Identifier.ID ||
                (firstBorderPart.Identifier.GUID != new Guid() && firstBorderPart.Identifier.GUID == trimmedBeams[trimmedBeams.Count - 1].Identifier.GUID))
            {
                dOffset = minPartSolid.MaximumPoint.Y;
            }
            else
            {
                dOffset = minPartSolid.MinimumPoint.Y;
            }

            // Exact-point endings use the larger Y of the two picked points instead of the border
            // part.
            if (Constants.EndingWithExactPoint.Contains(settings.SupHandStartEnding))
            {
                dOffset = Compare.GT(firstPoint.Y, secondPoint.Y) ? firstPoint.Y : secondPoint.Y;
            }
            // Example for a NoBorderPart ending: a border face at Y 3000, SupHandOffsetL 20 and
            // start thickness 10 give 3000 - 20 - 5 = 2975. Other endings add
            // SupHandStartCutLength, and the cut-with-border endings also subtract the offset and
            // the full thickness.
            if (settings.SupHandStartEnding != Constants.SupportHandEnding.NoBorderPart)
            {
                dOffset += settings.SupHandStartCutLength;
                if (Constants.CutWithBorderPart.Contains(settings.SupHandStartEnding))
                {
                    dOffset = dOffset - settings.SupHandOffsetL - startProfileThickness;
                }
            }
            else
            {
                dOffset = dOffset - settings.SupHandOffsetL - startProfileThickness / 2;
            }

            if (settings.MainBeamCross)
            {
                // A horizontal segment at dOffset, reaching 1000 past the border part on both
                // sides in X, is intersected in 2D with the direction line.
                LineSegment lineSegment = new LineSegment(new Point(minPartSolid.MinimumPoint.X - 1000, dOffset),
                    new Point(minPartSolid.MaximumPoint.X + 1000, dOffset));
                List<Point> vPoints = new List<Point>();
                isEndPerpendicular = settings.SupHandStartCutDirection == Constants.MainBeamCutDirection.PerpendicularCut &&
                    Constants.WithoutBorderPart.Contains(settings.SupHandStartEnding);
                double dShiftWidth = 1;
                // For a perpendicular cut with the line running toward +Y, the line is shifted
                // sideways by the hand width and intersected, and the intersection is moved back
                // by the same vector.
                if (isEndPerpendicular && Compare.GT(directionLine.Direction.Y, 0))
                {
                    dShiftWidth = startProfileWidth;
                    Line line2 = new Line(directionLine.Origin, directionLine.Direction);
                    line2.Origin = line2.Origin + widthDirection * dShiftWidth;
                    if (Intersect.IntersectLineToLineSegment2D(line2, lineSegment, ref vPoints))
                    {
                        pointToSupportBeam = vPoints[0];
                        pointToSupportBeam = pointToSupportBeam - widthDirection * dShiftWidth;
                        pointToSupportBeam.Z = offsetHeight;
                    }
                }
                else if (Intersect.IntersectLineToLineSegment2D(directionLine, lineSegment, ref vPoints))
                {
                    pointToSupportBeam = vPoints[0];
                    pointToSupportBeam.Z = offsetHeight;
                }
            }

            // Without cross, or when the intersection fails, the end sits at the first point's X.
            if (pointToSupportBeam == null)
            {
                pointToSupportBeam = new Point(firstPoint.X, dOffset, offsetHeight);
            }

            setplane.Add(new ModelObject[] { endBorderPart });

            startBorderPart = secondBorderPart;
            Solid maxPartSolid = startBorderPart.GetSolid();
            // Mirrors the first side. When secondBorderPart is the run's own first part, its
            // minimum Y is used; otherwise the neighbour's maximum Y. Exact-point endings take the
            // smaller picked Y. The End cut length moves the point toward -Y, and the right offset
            // and thickness move it toward +Y.
            if (secondBorderPart.Identifier.ID == trimmedBeams[0].Identifier.ID ||
                (secondBorderPart.Identifier.GUID != new Guid() && secondBorderPart.Identifier.GUID == trimmedBeams[0].Identifier.GUID))
            {
                dOffset = maxPartSolid.MinimumPoint.Y;
            }
            else
            {
                dOffset = maxPartSolid.MaximumPoint.Y;
            }

            if (Constants.EndingWithExactPoint.Contains(settings.SupHandEndEnding))
            {
                dOffset = Compare.LT(firstPoint.Y, secondPoint.Y) ? firstPoint.Y : secondPoint.Y;
            }
            if (settings.SupHandEndEnding != Constants.SupportHandEnding.NoBorderPart)
            {
                dOffset -= settings.SupHandEndCutLength;
                if (Constants.CutWithBorderPart.Contains(settings.SupHandEndEnding))
                {
                    dOffset += settings.SupHandOffsetR + endProfileThickness;
                }
            }
            else
            {
                dOffset += settings.SupHandOffsetR + endProfileThickness / 2;
            }

            if (settings.MainBeamCross)
            {
                LineSegment lineSegment2 = new LineSegment(new Point(maxPartSolid.MinimumPoint.X - 1000, dOffset),
                    new Point(maxPartSolid.MaximumPoint.X + 1000, dOffset));
                List<Point> vPoints = new List<Point>();
                isStartPerpendicular = settings.SupHandEndCutDirection == Constants.MainBeamCutDirection.PerpendicularCut &&
                    Constants.WithoutBorderPart.Contains(settings.SupHandEndEnding);
                double dShiftWidth = 1;
                // The perpendicular shift on this side applies when the line runs toward -Y.
                if (isStartPerpendicular && Compare.LT(directionLine.Direction.Y, 0))
                {
                    dShiftWidth = endProfileWidth;
                    Line line2 = new Line(directionLine.Origin, directionLine.Direction);
                    line2.Origin = line2.Origin + widthDirection * dShiftWidth;
                    if (Intersect.IntersectLineToLineSegment2D(line2, lineSegment2, ref vPoints))
                    {
                        measurePoint1 = vPoints[0];
                        measurePoint1 -= widthDirection * dShiftWidth;
                        measurePoint1.Z = offsetHeight;
                    }
                }
                else if (Intersect.IntersectLineToLineSegment2D(directionLine, lineSegment2, ref vPoints))
                {
                    measurePoint1 = vPoints[0];
                    measurePoint1.Z = offsetHeight;
                }
            }

            if (measurePoint1 == null)
            {
                measurePoint1 = new Point(firstPoint.X, dOffset, offsetHeight);
            }

            setplane.Add(new ModelObject[] { startBorderPart });
            setplane.Add(new Point[] { measurePoint1, pointToSupportBeam });

            // If the second end is not below the first in Y, the points and border parts are
            // swapped together. The returned start point then never has the higher Y, and
            // startBorderPart stays with it.
            if (Compare.GE(measurePoint1.Y, pointToSupportBeam.Y))
            {
                Point ptFrom = measurePoint1;
                measurePoint1 = pointToSupportBeam;
                pointToSupportBeam = ptFrom;

                Part tempPart1 = endBorderPart;
                endBorderPart = startBorderPart;
                startBorderPart = tempPart1;
            }

            return measurePoint1;
        }

        /// <summary>
        /// Places both support hands and the main beam between startPoint and endPoint, which this
        /// method may raise. The hand near startPoint uses the End settings and startBorderPart;
        /// the hand near endPoint uses the Start settings and endBorderPart. The main beam is
        /// inserted last, sized from the higher of the two hand heights, and then notched by
        /// SetPlaneChamfer.
        /// </summary>
        private Beam InstallSupportBeam(Point startPoint, Point endPoint, bool isEndPerpendicular,
            bool isStartPerpendicular, ref SetPlane setPlane, out Beam supportBeamStart, out Beam supportBeamEnd)
        {
            Beam objSetSupportBeamPart = new Beam();

            // Each hand height pairs the start border part with the end profile thickness, and the
            // end border part with the start thickness, matching which settings build each hand.
            double startHeight = startBorderPart.GetSolid().MaximumPoint.Z + endProfileThickness;
            double endHeight = endBorderPart.GetSolid().MaximumPoint.Z + startProfileThickness;
            List<ContourPoint> vContourPoints = null;

            // Horizontal vector at right angles to the direction line; it is the X axis of the
            // hand planes used for perpendicular cuts.
            Vector vDirection1 = directionLine.Direction.GetNormal();
            vDirection1 = new Vector(vDirection1.Y, vDirection1.X * -1, 0);

            // With MainBeamCut, a four-point cut is prepared over the run's Y range, dAddZ above
            // the beam line, and both ends are raised by PolygonBottomLength. Example: thickness
            // 10 and MainBeamCutBottom 5 raise the ends by 15 and put the contour 25 above their
            // original height.
            if (settings.MainBeamCut)
            {
                double PolygonHighLength = GetSectionDepth(settings.MainBeamProfile, EmbeddedStringTable.GetString(23915)) + settings.MainBeamCutInside;
                double PolygonBottomLength = mainBeamThickness + settings.MainBeamCutBottom;
                double dMaxPartY = trimmedBeams[trimmedBeams.Count - 1].GetSolid().MaximumPoint.Y;
                double dMinPartY = trimmedBeams[0].GetSolid().MinimumPoint.Y;
                double dAddZ = PolygonBottomLength + mainBeamThickness;
                vContourPoints = new List<ContourPoint>();
                vContourPoints.Add(new ContourPoint(new Point(endPoint.X, dMaxPartY, endPoint.Z + dAddZ), null));
                vContourPoints.Add(new ContourPoint(new Point(startPoint.X, dMinPartY, startPoint.Z + dAddZ), null));
                vContourPoints.Add(new ContourPoint(new Point(startPoint.X + PolygonHighLength, dMinPartY, startPoint.Z + dAddZ), null));
                vContourPoints.Add(new ContourPoint(new Point(endPoint.X + PolygonHighLength, dMaxPartY, endPoint.Z + dAddZ), null));
                startPoint.Z += PolygonBottomLength;
                endPoint.Z += PolygonBottomLength;
            }

            // A load is requested only for a hand that Run keeps, that is, when the ending is not
            // one of the two no-hand endings.
            bool isHaveHand = settings.SupHandEndEnding != Constants.SupportHandEnding.NoBorderPartNoSH &&
                !(settings.SupHandEndEnding == Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint);
            SetPlane handPlane = new SetPlane(new Model());
            // For a perpendicular cut, the first hand is built in its own plane at startPoint,
            // with the run and the picked points registered so they move with it.
            if (isStartPerpendicular)
            {
                handPlane.Add(new Point[] { firstPoint, secondPoint, startPoint });
                handPlane.Add(trimmedBeams);
                handPlane.Begin(startPoint, vDirection1, directionLine.Direction.GetNormal());
            }

            supportBeamStart = InstallSupportHand(settings.SupHandLengthEnd / 2, ref startPoint, startHeight, setPlane,
                true, isHaveHand, isStartPerpendicular, ref handPlane);
            if (isStartPerpendicular)
            {
                handPlane.End();
            }

            setPlane.Add(new ModelObject[] { supportBeamStart });
            Vector axisX = new Vector(-100, 0, 0);
            Vector axisY = new Vector(0, -100, 0);
            // The second hand is built with the work plane turned 180 degrees about Z, since both
            // axes are reversed.
            setPlane.Begin(new Point(), axisX, axisY);

            if (isEndPerpendicular)
            {
                if (!isStartPerpendicular)
                {
                    handPlane.Add(new Point[] { firstPoint, secondPoint });
                    handPlane.Add(trimmedBeams);
                }
                handPlane.Add(new Point[] { endPoint });
                handPlane.Begin(endPoint, vDirection1, directionLine.Direction.GetNormal());
            }

            isHaveHand = settings.SupHandStartEnding != Constants.SupportHandEnding.NoBorderPartNoSH &&
                !(settings.SupHandStartEnding == Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint);
            supportBeamEnd = InstallSupportHand(settings.SupHandLength / 2, ref endPoint, endHeight, setPlane,
                false, isHaveHand, isEndPerpendicular, ref handPlane);
            setPlane.Add(new ModelObject[] { supportBeamEnd });
            if (isEndPerpendicular)
            {
                handPlane.End();
            }
            setPlane.End();

            // The prepared cut is applied to the run. It is extended to a border part when the
            // hand cut into that border part reaches past the run's Y range.
            if (vContourPoints != null && vContourPoints.Count == 4)
            {
                List<Part> vContourPlateFatherParts = new List<Part>();
                vContourPlateFatherParts.AddRange(trimmedBeams);

                if (Constants.CutWithBorderPart.Contains(settings.SupHandStartEnding) &&
                    Compare.GT(endPoint.Y + startProfileThickness, trimmedBeams[trimmedBeams.Count - 1].GetSolid().MaximumPoint.Y))
                {
                    if (!vContourPlateFatherParts.Contains(endBorderPart))
                    {
                        vContourPlateFatherParts.Add(endBorderPart);
                    }
                    // The cut edge on that side moves out to the hand's Y plus its profile
                    // thickness.
                    vContourPoints[0].Y = endPoint.Y + startProfileThickness;
                    vContourPoints[3].Y = endPoint.Y + startProfileThickness;
                }
                if (Constants.CutWithBorderPart.Contains(settings.SupHandEndEnding) &&
                    Compare.LT(startPoint.Y - endProfileThickness, trimmedBeams[0].GetSolid().MinimumPoint.Y))
                {
                    if (!vContourPlateFatherParts.Contains(startBorderPart))
                    {
                        vContourPlateFatherParts.Add(startBorderPart);
                    }
                    vContourPoints[1].Y = startPoint.Y - endProfileThickness;
                    vContourPoints[2].Y = startPoint.Y - endProfileThickness;
                }
                CreateContourPlate(vContourPoints, vContourPlateFatherParts, mainBeamThickness + settings.MainBeamCutBottom);
            }

            // The main beam's profile size comes from the higher of the two hand heights.
            if (Compare.GT(startHeight, endHeight))
            {
                objSetSupportBeamPart = InstallBeamFromOffsetHeight(startPoint, endPoint, startHeight);
            }
            else
            {
                objSetSupportBeamPart = InstallBeamFromOffsetHeight(startPoint, endPoint, endHeight);
            }

            SetPlaneChamfer(objSetSupportBeamPart);
            setPlane.Add(new ModelObject[] { objSetSupportBeamPart });
            return objSetSupportBeamPart;
        }

        /// <summary>
        /// Finishes the main beam ends. With MainBeamCross, each end is fitted to a vertical plane
        /// along X, unless that end's hand has no border part and a cut direction other than NoCut.
        /// Then a rectangular notch is cut at each end whose side and bottom offsets are both above
        /// zero. The StartSide/StartBottom offsets act at the beam's EndPoint toward -Y, and the
        /// EndSide/EndBottom offsets at its StartPoint toward +Y.
        /// </summary>
        private void SetPlaneChamfer(Beam mainBeam)
        {
            if (settings.MainBeamCross)
            {
                Plane fittingPlane = new Plane();
                fittingPlane.Origin = mainBeam.StartPoint;
                fittingPlane.AxisY = new Vector(0, 0, -100);
                fittingPlane.AxisX = new Vector(100, 0, 0);
                Fitting objFitting = new Fitting();
                // The StartPoint fitting follows the End hand settings, and the EndPoint fitting
                // follows the Start hand settings.
                if (!Constants.WithoutBorderPart.Contains(settings.SupHandEndEnding) ||
                    settings.SupHandEndCutDirection == Constants.MainBeamCutDirection.NoCut)
                {
                    objFitting.Father = mainBeam;
                    objFitting.Plane = fittingPlane;
                    objFitting.Insert();
                }

                fittingPlane.Origin = mainBeam.EndPoint;
                fittingPlane.AxisY = new Vector(0, 0, 100);
                fittingPlane.AxisX = new Vector(100, 0, 0);
                if (!Constants.WithoutBorderPart.Contains(settings.SupHandStartEnding) ||
                    settings.SupHandStartCutDirection == Constants.MainBeamCutDirection.NoCut)
                {
                    objFitting = new Fitting();
                    objFitting.Father = mainBeam;
                    objFitting.Plane = fittingPlane;
                    objFitting.Insert();
                }
            }

            double dCenterSupportWidth = GetSectionDepth(settings.MainBeamProfile, EmbeddedStringTable.GetString(23915));
            // The notch reaches 15 past the beam on each side in X, across the profile width read
            // with GetSectionDepth, and sits the side offset above the end point.
            double dNotchMargin = 15;

            if (Compare.GT(settings.MainBeamCutStartSideOffset, 0) && Compare.GT(settings.MainBeamCutStartBottomOffset, 0))
            {
                Point ptOrigin = mainBeam.EndPoint;
                double dAddZ = ptOrigin.Z + settings.MainBeamCutStartSideOffset;
                List<ContourPoint> vContourPoints = new List<ContourPoint>();
                vContourPoints.Add(new ContourPoint(new Point(ptOrigin.X - dNotchMargin,
                    ptOrigin.Y, dAddZ), null));
                vContourPoints.Add(new ContourPoint(new Point(ptOrigin.X - dNotchMargin,
                    ptOrigin.Y - settings.MainBeamCutStartBottomOffset, dAddZ), null));
                vContourPoints.Add(new ContourPoint(new Point(ptOrigin.X + dNotchMargin + dCenterSupportWidth,
                    ptOrigin.Y - settings.MainBeamCutStartBottomOffset, dAddZ), null));
                vContourPoints.Add(new ContourPoint(new Point(ptOrigin.X + dNotchMargin + dCenterSupportWidth,
                    ptOrigin.Y, dAddZ), null));
                CreateContourPlate(vContourPoints, new List<Part> { mainBeam }, settings.MainBeamCutStartSideOffset);
            }

            // The second notch needs both end offsets above zero; if either is zero or less, it is
            // skipped.
            if (Compare.LE(settings.MainBeamCutEndSideOffset, 0))
            {
                return;
            }

            if (Compare.LE(settings.MainBeamCutEndBottomOffset, 0))
            {
                return;
            }

            Point ptStart = mainBeam.StartPoint;
            double dStartAddZ = ptStart.Z + settings.MainBeamCutEndSideOffset;
            List<ContourPoint> lstcontourPoint = new List<ContourPoint>();
            lstcontourPoint.Add(new ContourPoint(new Point(ptStart.X - dNotchMargin,
                ptStart.Y, dStartAddZ), null));
            lstcontourPoint.Add(new ContourPoint(new Point(ptStart.X - dNotchMargin,
                ptStart.Y + settings.MainBeamCutEndBottomOffset, dStartAddZ), null));
            lstcontourPoint.Add(new ContourPoint(new Point(ptStart.X + dNotchMargin + dCenterSupportWidth,
                ptStart.Y + settings.MainBeamCutEndBottomOffset, dStartAddZ), null));
            lstcontourPoint.Add(new ContourPoint(new Point(ptStart.X + dNotchMargin + dCenterSupportWidth,
                ptStart.Y, dStartAddZ), null));
            CreateContourPlate(lstcontourPoint, new List<Part> { mainBeam }, settings.MainBeamCutEndSideOffset);
        }

        /// <summary>
        /// For each hand, tests whether PolygonTools.PolygonsOverlap reports an overlap of its
        /// section with the border part and main beam sections, and inserts a vertical beam from
        /// MainBeamChamfer at each hand that overlaps. The sections are taken in basePlane, whose
        /// origin moves between tries: first at the hand end with the lower X, then just past the
        /// main beam's start, then past the in-cut length, then half the section height up for
        /// no-hand endings.
        /// </summary>
        private void InstallBeamsToSupportBeam(Beam mainBeam, Beam supportStart, Beam supportEnd, Plane basePlane)
        {
            basePlane.Origin = new Point(supportStart.StartPoint);
            bool bMirror = Compare.LT(supportEnd.EndPoint.X, supportStart.StartPoint.X);
            if (bMirror)
            {
                basePlane.Origin = new Point(supportEnd.EndPoint);
            }

            // ptOrigin is the plane's own origin object, so this moves the section 1 unit toward
            // -X.
            Point ptOrigin = basePlane.Origin;
            ptOrigin.X = ptOrigin.X - 1;

            // hasEndHand follows the Start ending and hasStartHand the End ending, matching which
            // settings built supportEnd and supportStart.
            bool hasEndHand = settings.SupHandStartEnding != Constants.SupportHandEnding.NoBorderPartNoSH &&
                !(settings.SupHandStartEnding == Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint);
            bool hasStartHand = settings.SupHandEndEnding != Constants.SupportHandEnding.NoBorderPartNoSH &&
                !(settings.SupHandEndEnding == Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint);
            if (!hasEndHand && !hasStartHand)
            {
                return;
            }

            // These flags are true when the border part is the run's own end part, from the
            // fallback in GetLineBeamsFromPoints.
            bool isMaxBorderPart = firstBorderPart.Identifier.ID == trimmedBeams[trimmedBeams.Count - 1].Identifier.ID ||
                (firstBorderPart.Identifier.GUID != new Guid() && firstBorderPart.Identifier.GUID == trimmedBeams[trimmedBeams.Count - 1].Identifier.GUID);

            bool isMinBorderPart = secondBorderPart.Identifier.ID == trimmedBeams[0].Identifier.ID ||
                (secondBorderPart.Identifier.GUID != new Guid() && secondBorderPart.Identifier.GUID == trimmedBeams[0].Identifier.GUID);

            Polygon secondBorderPolygon = PolygonTools.GetSectionPolygon(secondBorderPart, settings.Model, basePlane);
            Polygon firstBorderPolygon = PolygonTools.GetSectionPolygon(firstBorderPart, settings.Model, basePlane);
            Polygon mainBeamPolygon = PolygonTools.GetSectionPolygon(mainBeam, settings.Model, basePlane);
            Polygon startHandPolygon = null;
            Polygon endHandPolygon = null;
            if (hasStartHand)
            {
                startHandPolygon = PolygonTools.GetSectionPolygon(supportStart, settings.Model, basePlane);
            }
            if (hasEndHand)
            {
                endHandPolygon = PolygonTools.GetSectionPolygon(supportEnd, settings.Model, basePlane);
            }

            bool startHandOverlaps = false;
            bool endHandOverlaps = false;

            if (hasStartHand)
            {
                startHandOverlaps = PolygonTools.PolygonsOverlap(secondBorderPolygon, mainBeamPolygon, startHandPolygon, !isMinBorderPart, true);
            }
            if (hasEndHand)
            {
                endHandOverlaps = PolygonTools.PolygonsOverlap(firstBorderPolygon, mainBeamPolygon, endHandPolygon, !isMaxBorderPart, true);
            }

            // If a check failed next to a real neighbour, it is repeated with the run's own end
            // beam in place of the border part.
            if (hasStartHand && !startHandOverlaps || hasEndHand && !endHandOverlaps)
            {
                if (hasStartHand && !isMinBorderPart && !startHandOverlaps)
                {
                    startHandOverlaps = PolygonTools.PolygonsOverlap(PolygonTools.GetSectionPolygon(trimmedBeams[0], settings.Model, basePlane),
                        mainBeamPolygon, startHandPolygon, false, true);
                }
                if (hasEndHand && !isMaxBorderPart && !endHandOverlaps)
                {
                    endHandOverlaps = PolygonTools.PolygonsOverlap(PolygonTools.GetSectionPolygon(trimmedBeams[trimmedBeams.Count - 1],
                        settings.Model, basePlane), mainBeamPolygon, endHandPolygon, false, true);
                }
            }

            // If there is still no overlap, the section moves to 1 past the main beam's start X
            // and the failed checks are repeated.
            if (hasStartHand && !startHandOverlaps || hasEndHand && !endHandOverlaps)
            {
                basePlane.Origin.X = mainBeam.StartPoint.X + 1;
                mainBeamPolygon = PolygonTools.GetSectionPolygon(mainBeam, settings.Model, basePlane);

                if (hasStartHand && !startHandOverlaps)
                {
                    startHandPolygon = PolygonTools.GetSectionPolygon(supportStart, settings.Model, basePlane);
                    startHandOverlaps = PolygonTools.PolygonsOverlap(secondBorderPolygon, mainBeamPolygon, startHandPolygon, !isMinBorderPart, true);
                }

                if (hasEndHand && !endHandOverlaps)
                {
                    endHandPolygon = PolygonTools.GetSectionPolygon(supportEnd, settings.Model, basePlane);
                    endHandOverlaps = PolygonTools.PolygonsOverlap(firstBorderPolygon, mainBeamPolygon, endHandPolygon, !isMaxBorderPart, true);
                }
            }

            // For endings other than NoBorderPart, one more try is made past the in-cut length
            // from the hand end, and only when the main beam still has a section there.
            if (hasStartHand && !startHandOverlaps && settings.SupHandEndEnding != Constants.SupportHandEnding.NoBorderPart)
            {
                basePlane.Origin = new Point(supportStart.StartPoint);
                basePlane.Origin.X += settings.SupHandEndInCutLength + 1;
                mainBeamPolygon = PolygonTools.GetSectionPolygon(mainBeam, settings.Model, basePlane);

                // A section with no points means the main beam does not reach this position, so
                // the check is skipped.
                if (mainBeamPolygon.Points.Count > 0)
                {
                    secondBorderPolygon = PolygonTools.GetSectionPolygon(secondBorderPart, settings.Model, basePlane);
                    startHandOverlaps = PolygonTools.PolygonsOverlap(secondBorderPolygon, mainBeamPolygon, startHandPolygon, true, false);
                }
            }
            if (hasEndHand && !endHandOverlaps && settings.SupHandStartEnding != Constants.SupportHandEnding.NoBorderPart)
            {
                basePlane.Origin = new Point(supportEnd.EndPoint);
                basePlane.Origin.X += settings.SupHandInCutLength + 1;
                mainBeamPolygon = PolygonTools.GetSectionPolygon(mainBeam, settings.Model, basePlane);
                if (mainBeamPolygon.Points.Count > 0)
                {
                    firstBorderPolygon = PolygonTools.GetSectionPolygon(firstBorderPart, settings.Model, basePlane);
                    endHandOverlaps = PolygonTools.PolygonsOverlap(firstBorderPolygon, mainBeamPolygon, endHandPolygon, true, false);
                }
            }

            // Half of this height raises the last tries for the no-hand endings.
            double sectionHeight = GetSectionDepth(mainBeam.Profile.ProfileString, EmbeddedStringTable.GetString(23826));

            if (!startHandOverlaps)
            {
                if (settings.SupHandEndEnding == Constants.SupportHandEnding.NoBorderPartNoSH || settings.SupHandEndEnding == Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint)
                {
                    basePlane.Origin = new Point(mainBeam.StartPoint);
                    basePlane.Origin.X += 1;
                    basePlane.Origin.Z += sectionHeight / 2;
                    mainBeamPolygon = PolygonTools.GetSectionPolygon(mainBeam, settings.Model, basePlane);
                    if (mainBeamPolygon.Points.Count > 0)
                    {
                        secondBorderPolygon = PolygonTools.GetSectionPolygon(secondBorderPart, settings.Model, basePlane);
                        startHandOverlaps = PolygonTools.PolygonsOverlap(secondBorderPolygon, mainBeamPolygon, startHandPolygon, true, false);
                    }
                }
            }
            if (!endHandOverlaps)
            {
                if (settings.SupHandStartEnding == Constants.SupportHandEnding.NoBorderPartNoSH || settings.SupHandStartEnding == Constants.SupportHandEnding.NoBorderPartNoSHWithExactPoint)
                {
                    basePlane.Origin = new Point(mainBeam.EndPoint);
                    basePlane.Origin.X += 1;
                    basePlane.Origin.Z += sectionHeight / 2;
                    mainBeamPolygon = PolygonTools.GetSectionPolygon(mainBeam, settings.Model, basePlane);
                    if (mainBeamPolygon.Points.Count > 0)
                    {
                        firstBorderPolygon = PolygonTools.GetSectionPolygon(firstBorderPart, settings.Model, basePlane);
                        endHandOverlaps = PolygonTools.PolygonsOverlap(firstBorderPolygon, mainBeamPolygon, endHandPolygon, true, false);
                    }
                }
            }

            // A hand found overlapping gets the vertical beam at its middle. For supportEnd, the
            // beam is placed inside a plane turned 180 degrees about Z, as used when that hand was
            // built.
            if (startHandOverlaps)
            {
                MainBeamChamfer(supportStart);
            }
            if (endHandOverlaps)
            {
                SetPlane setCoordinate = new SetPlane(settings.Model);
                Vector vector1 = new Vector(-100, 0, 0);
                Vector vector2 = new Vector(0, -100, 0);
                setCoordinate.Add(new ModelObject[] { supportEnd });
                setCoordinate.Begin(new Point(), vector1, vector2);

                MainBeamChamfer(supportEnd);
                setCoordinate.End();
            }
        }
    }
}
