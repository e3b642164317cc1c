/*
 * Gathers the trimming plugin's dialog values into one read-only settings object, checks the
 * picked inputs and fills in anything left unset. The constructor copies each field from a
 * StructuresData record. While copying, it turns integer flags into booleans, maps cut codes to
 * Constants enums and keeps only the magnitude of the top and bottom limits. SetInputs checks the
 * input list and can only clear IsValid. ApplyDefaults must run after the constructor: it replaces
 * each value the plugin reports as default with a constant, a string table entry, zero, an empty
 * string or a sibling value. Some fallbacks read values set earlier in the same method, so the
 * order of its steps matters.
 */
using Tekla.Structures;
using Tekla.Structures.Model;
using Tekla.Structures.Model.UI;
using Tekla.Structures.Dialog;
using Tekla.Structures.Dialog.UIControls;
using Tekla.Structures.Filtering;
using Tekla.Structures.Filtering.Categories;
using Tekla.Structures.Model.Operations;

using Tekla.Structures.Catalogs;
using Tekla.Structures.Plugins;
using TSG = global::Tekla.Structures.Geometry3d;

using System;
using System.Collections.Generic;

using cs_net_lib;

namespace CS_Trimming_steel_Net_m036
{
    /// <summary>
    /// Settings are written only by its own constructor and methods, because every setter is
    /// private or protected. Callers read the final values after ApplyDefaults.
    /// </summary>
    class TrimmingSettings
    {
        /// <summary>
        /// A new Model instance is created for each settings object in the constructor.
        /// </summary>
        public Tekla.Structures.Model.Model Model { get; protected set; }
        /// <summary>
        /// Starts as true in the constructor, and only SetInputs sets it to false. Nothing here
        /// sets it back to true.
        /// </summary>
        public bool IsValid { get; protected set; }
        /// <summary>
        /// Boolean flags such as this one are true only when the stored integer is exactly 1. Any
        /// other value, including 2 or -1, gives false.
        /// </summary>
        public bool MainBeamCross { get; private set; }
        public double MainBeamOffset { get; private set; }
        public bool MainBeamCut { get; private set; }
        public double MainBeamCutInside { get; private set; }
        public double MainBeamCutBottom { get; private set; }
        public double MainBeamCutStartSideOffset { get; private set; }
        public double MainBeamCutStartBottomOffset { get; private set; }
        public double MainBeamCutEndSideOffset { get; private set; }
        public double MainBeamCutEndBottomOffset { get; private set; }
        public double SupHandOffsetR { get; private set; }
        public double SupHandOffsetL { get; private set; }
        public double SupHandOffsetUpStart { get; private set; }
        public double SupHandOffsetUpEnd { get; private set; }
        public double SupHandOffsetC { get; private set; }
        public double SupHandLength { get; private set; }
        public double SupHandInCutLength { get; private set; }
        public double SupHandOutCutLength { get; private set; }
        /// <summary>
        /// The constructor gets this from Constants.GetSupportHandEndingType, using the stored
        /// start cut type code.
        /// </summary>
        public Constants.SupportHandEnding SupHandStartEnding { get; private set; }
        public double SupHandStartCutLength { get; private set; }
        /// <summary>
        /// The constructor gets this from the stored start cut direction code through
        /// Constants.GetMainBeamCutDirection. The end direction is mapped the same way.
        /// </summary>
        public Constants.MainBeamCutDirection SupHandStartCutDirection { get; private set; }

        public Constants.SupportHandEnding SupHandEndEnding { get; private set; }

        public double SupHandEndCutLength { get; private set; }
        /// <summary>
        /// When unset or zero, this takes the start length SupHandLength, after that length has had
        /// its own default.
        /// </summary>
        public double SupHandLengthEnd { get; private set; }
        /// <summary>
        /// When unset, this takes SupHandOffsetC, after that offset has had its own default.
        /// </summary>
        public double SupHandOffsetCenterEnd { get; private set;}
        public double SupHandEndInCutLength { get; private set; }
        public double SupHandEndOutCutLength { get; private set; }
        public Constants.MainBeamCutDirection SupHandEndCutDirection { get; private set; }

        public string MainBeamProfile { get; private set; }
        /// <summary>
        /// Both prefixes become empty strings in ApplyDefaults when unset. The start numbers become
        /// 0.
        /// </summary>
        public string PrefixMainBeam { get; private set; }
        public string Prefix2MainBeam { get; private set; }
        public int StartNumMBeam { get; private set; } 

        public int StartNum2MBeam { get; private set; }

        public string MainBeamMaterial { get; private set; }
        public string NameMBeam { get; private set; }
        public string ClassMBeam { get; private set; }
        public string CommentMBeam { get; private set; }
        public string SupHandProfileStart { get; private set; }
        public bool SupHandRotateStart { get; private set; }

        public string SupHandProfileEnd { get; private set; }
        public bool SupHandRotateEnd { get; private set; }
        public string PrefixSupHand { get; private set; }
        public string Prefix2SupHand { get; private set; }
        public int StartNumSHand { get; private set; }

        public int StartNum2SHand { get; private set; }

        public string SupHandMaterial { get; private set; }
        public string NameSupHand { get; private set; }
        public string ClassSupHand { get; private set; }
        public string CommentSupHand { get; private set; }
        public double WeldingSizeAbove { get; private set; }
        public double WeldingSizeBelow { get; private set; }

        public int WeldingTypeAbove { get; private set; }
        public int WeldingTypeBelow { get; private set; }
        public double WeldingAngleAbove { get; private set; }
        public double WeldingAngleBelow { get; private set; }
        public int WeldingContourAbove { get; private set; }
        public int WeldingContourBelow { get; private set; }
        public int WeldingFinishAbove { get; private set; }
        public int WeldingFinishBelow { get; private set; }
        public double WeldingLengthAbove { get; private set; }
        public double WeldingLengthBelow { get; private set; }
        public double WeldingPitchAbove { get; private set; }

        public double WeldingPitchBelow { get; private set; }
        public int WeldingEdge { get; private set; }

        public int WeldingShop { get; private set; }

        public double WeldingRFT { get; private set; }
        public int WeldingStitch { get; private set; }
        public string WeldingText { get; private set; }

        public double WeldingEfThroat { get; private set; }
        public double WeldingRootOpening { get; private set; }
        public int WeldingConnect { get; private set; }
        public double MagnitudeZ { get; private set; }
        public int CreatePointLoad { get; private set; }
        public double TopLevelLimit { get; private set; }
        public double BottomLevelLimit { get; private set; }
        /// <summary>
        /// When unset, this is filled from a string table entry in ApplyDefaults.
        /// </summary>
        public string StandardFilter { get; private set; }
        /// <summary>
        /// Unlike the top and bottom limits, the left and right limits are copied as given, signed
        /// values included, and fall back to 0 rather than to the level limit default.
        /// </summary>
        public double LeftLevelLimit { get; private set; }
        public double RightLevelLimit { get; private set; }

        /// <summary>
        /// Holds the list passed to SetInputs even when that list fails validation. It stays null
        /// until SetInputs is called.
        /// </summary>
        private List<Tekla.Structures.Plugins.PluginBase.InputDefinition> inputs;

        /// <summary>
        /// The owning plugin. Every unset test in the constructor and in ApplyDefaults goes through
        /// its IsDefaultValue overloads.
        /// </summary>
        private CSTrimmingsteelNetm036Plugin plugin;

        /// <summary>
        /// Copies the data record as it stands, without filling defaults. Values still carrying the
        /// default marker pass through so that ApplyDefaults can recognise them.
        /// </summary>
        public TrimmingSettings(CSTrimmingsteelNetm036Plugin owner, StructuresData data)
        {
            IsValid = true;
            plugin = owner;
            Model = new Tekla.Structures.Model.Model();
            MainBeamCross = data.mainBeamCross == 1;
            MainBeamOffset = data.mainBeamOffset;
            MainBeamCut = data.mainBeamCut == 1;
            MainBeamCutInside = data.mainBeamCutInside;
            MainBeamCutBottom = data.mainBeamCutBottom;
            MainBeamCutStartSideOffset = data.mainBeamCutStartSideOffset;
            MainBeamCutStartBottomOffset = data.mainBeamCutStartBottomOffset;
            MainBeamCutEndSideOffset = data.mainBeamCutEndSideOffset;
            MainBeamCutEndBottomOffset = data.mainBeamCutEndBottomOffset;
            SupHandOffsetR = data.supHandOffsetR;
            SupHandOffsetL = data.supHandOffsetL;
            SupHandOffsetUpStart = data.supHandOffsetUpStart;
            SupHandOffsetUpEnd = data.supHandOffsetUpEnd;
            SupHandOffsetC = data.supHandOffsetC;
            SupHandLength = data.supHandLength;
            SupHandInCutLength = data.supHandInCutLength;
            SupHandOutCutLength = data.supHandOutCutLength;
            // The start cut direction is mapped here, apart from the other start hand fields. It
            // still comes from the data record.
            SupHandStartCutDirection = Constants.GetMainBeamCutDirection(data.supHandStartCutDirection);

            MainBeamProfile = data.mainBeamProfile;
            PrefixMainBeam = data.prefixMainBeam;
            Prefix2MainBeam = data.prefix2MainBeam;
            StartNumMBeam = data.startNumMBeam;
            StartNum2MBeam = data.startNum2MBeam;
            MainBeamMaterial = data.mainBeamMaterial;
            NameMBeam = data.nameMBeam;
            ClassMBeam = data.classMBeam;
            CommentMBeam = data.commentMBeam;

            SupHandProfileStart = data.supHandProfileStart;
            SupHandRotateStart = data.supHandRotateStart == 1;
            // The ending type comes from the cut type code, not from a separate ending field.
            SupHandStartEnding = Constants.GetSupportHandEndingType(data.supHandStartCutType);
            SupHandStartCutLength = data.supHandStartCutLength;

            SupHandProfileEnd = data.supHandProfileEnd;
            SupHandRotateEnd = data.supHandRotateEnd == 1;
            SupHandEndEnding = Constants.GetSupportHandEndingType(data.supHandEndCutType);
            SupHandEndCutLength = data.supHandEndCutLength;
            SupHandLengthEnd = data.supHandLengthEnd;
            SupHandOffsetCenterEnd = data.supHandOffsetCenterEnd;
            SupHandEndInCutLength = data.supHandEndInCutLength;
            SupHandEndOutCutLength = data.supHandEndOutCutLength;
            SupHandEndCutDirection = Constants.GetMainBeamCutDirection(data.supHandEndCutDirection);

            PrefixSupHand = data.prefixSupHand;
            Prefix2SupHand = data.prefix2SupHand;
            StartNumSHand = data.startNumSHand;
            StartNum2SHand = data.startNum2SHand;
            SupHandMaterial = data.supHandMaterial;
            NameSupHand = data.nameSupHand;
            ClassSupHand = data.classSupHand;
            CommentSupHand = data.commentSupHand;

            WeldingSizeAbove = data.weldingSizeAbove;
            WeldingSizeBelow = data.weldingSizeBelow;
            WeldingTypeAbove = data.weldingTypeAbove;
            WeldingTypeBelow = data.weldingTypeBelow;
            WeldingAngleAbove = data.weldingAngleAbove;
            WeldingAngleBelow = data.weldingAngleBelow;
            WeldingContourAbove = data.weldingContourAbove;
            WeldingContourBelow = data.weldingContourBelow;
            WeldingFinishAbove = data.weldingFinishAbove;

            WeldingFinishBelow = data.weldingFinishBelow;
            WeldingLengthAbove = data.weldingLengthAbove;
            WeldingLengthBelow = data.weldingLengthBelow;
            WeldingPitchAbove = data.weldingPitchAbove;
            WeldingPitchBelow = data.weldingPitchBelow;
            WeldingEdge = data.weldingEdge;
            WeldingShop = data.weldingShop;

            WeldingRFT = data.weldingRFT;
            WeldingStitch = data.weldingStitch;
            WeldingText = data.weldingText;
            WeldingEfThroat = data.weldingEfThroat;
            WeldingRootOpening = data.weldingRootOpening;
            WeldingConnect = data.weldingConnect;

            MagnitudeZ = data.magnitude_Z;
            CreatePointLoad = data.createPointLoad;

            // Only the magnitude of the top and bottom limits is kept, so -500 and 500 both become
            // 500. The empty marker stays as it is, and ApplyDefaults later turns it or a zero limit
            // into 1000.
            TopLevelLimit = plugin.IsDefaultValue(data.topLevelLimit) ? data.topLevelLimit : System.Math.Abs(data.topLevelLimit);
            BottomLevelLimit = plugin.IsDefaultValue(data.bottomLevelLimit) ? data.bottomLevelLimit : System.Math.Abs(data.bottomLevelLimit);

            StandardFilter = data.standardFilter;
            LeftLevelLimit = data.leftLevelLimit;
            RightLevelLimit = data.rightLevelLimit;
        }

        /// <summary>
        /// Requires at least three inputs, and the first two must be points. The third entry is
        /// counted but not read here.
        /// </summary>
        public void SetInputs(List<Tekla.Structures.Plugins.PluginBase.InputDefinition> input)
        {
            try
            {
                inputs = input;
                Tekla.Structures.Geometry3d.Point firstPoint = null;
                Tekla.Structures.Geometry3d.Point secondPoint = null;
                // A null list, or one with fewer than two entries, is marked invalid. Both point
                // variables then stay null, so the check below also fails.
                if (inputs == null || inputs.Count < 2)
                {
                    IsValid = false;
                }
                else
                {
                    // A non-point input makes this cast throw. The catch below turns the exception
                    // into IsValid = false.
                    firstPoint = (Tekla.Structures.Geometry3d.Point)input[0].GetInput();
                    secondPoint = (Tekla.Structures.Geometry3d.Point)input[1].GetInput();
                }
                // The null tests come first, so inputs.Count is never read when inputs is null.
                // For example, a null list leaves firstPoint null and stops the test at once.
                if (firstPoint == null || secondPoint == null || inputs.Count < 3)
                {
                    IsValid = false;
                }
            }
            catch
            {
                IsValid = false;
            }
        }

        /// <summary>
        /// Each unset field gets a fallback. Some fields follow a partner that must already be
        /// final, so reordering these blocks can change the results.
        /// </summary>
        public void ApplyDefaults()
        {
            if (plugin.IsDefaultValue(MainBeamOffset))
            {
                MainBeamOffset = Constants.DefaultMainBeamOffset;
            }
            // The constant default is applied first, so the clamp below also covers the fallback
            // value, not only user input.
            if (plugin.IsDefaultValue(MainBeamCutInside))
            {
                MainBeamCutInside = Constants.DefaultMainBeamCutInsideOffset;
            }
            // A negative inside cut becomes 0. For example, -10 becomes 0, and 5 stays 5.
            if (Compare.LT(MainBeamCutInside, 0))
            {
                MainBeamCutInside = 0;
            }
            // The main beam cut bottom and the four start and end cut offsets fall back to zero.
            if (plugin.IsDefaultValue(MainBeamCutBottom))
            {
                MainBeamCutBottom = 0;
            }
            if (plugin.IsDefaultValue(MainBeamCutStartSideOffset))
            {
                MainBeamCutStartSideOffset = 0;
            }
            if (plugin.IsDefaultValue(MainBeamCutStartBottomOffset))
            {
                MainBeamCutStartBottomOffset = 0;
            }
            if (plugin.IsDefaultValue(MainBeamCutEndSideOffset))
            {
                MainBeamCutEndSideOffset = 0;
            }
            if (plugin.IsDefaultValue(MainBeamCutEndBottomOffset))
            {
                MainBeamCutEndBottomOffset = 0;
            }
            // The right and left offsets mirror each other. If R is unset and L is 20, R becomes
            // 20 and L stays 20. If R is 15 and L is unset, the later test sets L to 15. If both
            // are unset, R becomes 0 first and then L copies that 0.
            if (plugin.IsDefaultValue(SupHandOffsetR))
            {
                if (plugin.IsDefaultValue(SupHandOffsetL))
                {
                    SupHandOffsetR = 0;
                }
                else
                {
                    SupHandOffsetR = SupHandOffsetL;
                }
            }
            if (plugin.IsDefaultValue(SupHandOffsetL))
            {
                SupHandOffsetL = SupHandOffsetR;
            }
            // The up offsets at start and end follow the same mirroring as the side offsets. A
            // single given value applies to both ends, and both unset gives 0 at each end.
            if (plugin.IsDefaultValue(SupHandOffsetUpStart))
            {
                if (plugin.IsDefaultValue(SupHandOffsetUpEnd))
                {
                    SupHandOffsetUpStart = 0;
                }
                else
                {
                    SupHandOffsetUpStart = SupHandOffsetUpEnd;
                }
            }
            if (plugin.IsDefaultValue(SupHandOffsetUpEnd))
            {
                SupHandOffsetUpEnd = SupHandOffsetUpStart;
            }
            if (plugin.IsDefaultValue(SupHandOffsetC))
            {
                SupHandOffsetC = Constants.DefaultSupportHandCenterOffset;
            }
            // This must follow the SupHandOffsetC default above. Otherwise the end offset would
            // copy the unset marker.
            if (plugin.IsDefaultValue(SupHandOffsetCenterEnd))
            {
                SupHandOffsetCenterEnd = SupHandOffsetC;
            }
            // Unlike the offsets, a length of exactly 0 counts as unset as well. If both lengths
            // are 0, the start length takes DefaultSupportHandLength and the end length then
            // copies it.
            if (plugin.IsDefaultValue(SupHandLength) || SupHandLength == 0)
            {
                SupHandLength = Constants.DefaultSupportHandLength;
            }
            if (plugin.IsDefaultValue(SupHandLengthEnd) || SupHandLengthEnd == 0)
            {
                SupHandLengthEnd = SupHandLength;
            }
            // The in and out cut lengths at the start get the shared constant. The end ones below
            // then copy the start values, so they must come afterwards.
            if (plugin.IsDefaultValue(SupHandInCutLength))
            {
                SupHandInCutLength = Constants.DefaultSupportHandCutLengthInOut;
            }
            if (plugin.IsDefaultValue(SupHandOutCutLength))
            {
                SupHandOutCutLength = Constants.DefaultSupportHandCutLengthInOut;
            }
            if (plugin.IsDefaultValue(SupHandEndInCutLength))
            {
                SupHandEndInCutLength = SupHandInCutLength;
            }
            if (plugin.IsDefaultValue(SupHandEndOutCutLength))
            {
                SupHandEndOutCutLength = SupHandOutCutLength;
            }
            // Text fallbacks come from EmbeddedStringTable by numeric id. Profile, material, name
            // and class use table entries, while prefixes and comments become empty strings.
            if (plugin.IsDefaultValue(MainBeamProfile))
            {
                MainBeamProfile = EmbeddedStringTable.GetString(28057);
            }
            if (plugin.IsDefaultValue(MainBeamMaterial))
            {
                MainBeamMaterial = EmbeddedStringTable.GetString(28049);
            }
            if (plugin.IsDefaultValue(PrefixMainBeam))
            {
                PrefixMainBeam = "";
            }
            if (plugin.IsDefaultValue(Prefix2MainBeam))
            {
                Prefix2MainBeam = "";
            }
            // Unset start numbers become 0, the same as the support hand numbers further down.
            if (plugin.IsDefaultValue(StartNumMBeam))
            {
                StartNumMBeam = 0;
            }
            if (plugin.IsDefaultValue(StartNum2MBeam))
            {
                StartNum2MBeam = 0;
            }
            if (plugin.IsDefaultValue(NameMBeam))
            {
                NameMBeam = EmbeddedStringTable.GetString(28138);
            }
            if (plugin.IsDefaultValue(ClassMBeam))
            {
                ClassMBeam = EmbeddedStringTable.GetString(28159);
            }
            if (plugin.IsDefaultValue(CommentMBeam))
            {
                CommentMBeam = "";
            }
            // The two support hand profiles mirror each other first. If only the end profile is
            // given, the start profile takes it, and the reverse.
            if (plugin.IsDefaultValue(SupHandProfileStart))
            {
                if (!plugin.IsDefaultValue(SupHandProfileEnd))
                {
                    SupHandProfileStart = SupHandProfileEnd;
                }
            }
            if (plugin.IsDefaultValue(SupHandProfileEnd))
            {
                if (!plugin.IsDefaultValue(SupHandProfileStart))
                {
                    SupHandProfileEnd = SupHandProfileStart;
                }
            }
            // Only when both hand profiles are still unset does each fall back, to the same table
            // entry used for MainBeamProfile.
            if (plugin.IsDefaultValue(SupHandProfileStart))
            {
                SupHandProfileStart = EmbeddedStringTable.GetString(28057);
            }
            if (plugin.IsDefaultValue(SupHandProfileEnd))
            {
                SupHandProfileEnd = EmbeddedStringTable.GetString(28057);
            }
            // The start and end cut lengths share one constant default and do not copy each other.
            if (plugin.IsDefaultValue(SupHandStartCutLength))
            {
                SupHandStartCutLength = Constants.DefaultSupportHandCutLengthStartEnd;
            }
            if (plugin.IsDefaultValue(SupHandEndCutLength))
            {
                SupHandEndCutLength = Constants.DefaultSupportHandCutLengthStartEnd;
            }
            if (plugin.IsDefaultValue(SupHandMaterial))
            {
                SupHandMaterial = EmbeddedStringTable.GetString(28049);
            }
            if (plugin.IsDefaultValue(PrefixSupHand))
            {
                PrefixSupHand = "";
            }
            if (plugin.IsDefaultValue(Prefix2SupHand))
            {
                Prefix2SupHand = "";
            }
            if (plugin.IsDefaultValue(StartNumSHand))
            {
                StartNumSHand = 0;
            }
            if (plugin.IsDefaultValue(StartNum2SHand))
            {
                StartNum2SHand = 0;
            }
            if (plugin.IsDefaultValue(NameSupHand))
            {
                NameSupHand = EmbeddedStringTable.GetString(28156);
            }
            // The support hand class uses the same table entry as ClassMBeam.
            if (plugin.IsDefaultValue(ClassSupHand))
            {
                ClassSupHand = EmbeddedStringTable.GetString(28159);
            }
            if (plugin.IsDefaultValue(CommentSupHand))
            {
                CommentSupHand = "";
            }
            // Each welding field left unset becomes 0, or an empty string for the text. Later
            // readers then get plain values rather than the default marker.
            if (plugin.IsDefaultValue(WeldingSizeAbove))
            {
                WeldingSizeAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingSizeBelow))
            {
                WeldingSizeBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingTypeAbove))
            {
                WeldingTypeAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingTypeBelow))
            {
                WeldingTypeBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingAngleAbove))
            {
                WeldingAngleAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingAngleBelow))
            {
                WeldingAngleBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingContourAbove))
            {
                WeldingContourAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingContourBelow))
            {
                WeldingContourBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingFinishAbove))
            {
                WeldingFinishAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingFinishBelow))
            {
                WeldingFinishBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingLengthAbove))
            {
                WeldingLengthAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingLengthBelow))
            {
                WeldingLengthBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingPitchAbove))
            {
                WeldingPitchAbove = 0;
            }
            if (plugin.IsDefaultValue(WeldingPitchBelow))
            {
                WeldingPitchBelow = 0;
            }
            if (plugin.IsDefaultValue(WeldingEdge))
            {
                WeldingEdge = 0;
            }
            if (plugin.IsDefaultValue(WeldingShop))
            {
                WeldingShop = 0;
            }
            if (plugin.IsDefaultValue(WeldingRFT))
            {
                WeldingRFT = 0;
            }
            if (plugin.IsDefaultValue(WeldingStitch))
            {
                WeldingStitch = 0;
            }
            if (plugin.IsDefaultValue(WeldingText))
            {
                WeldingText = "";
            }
            if (plugin.IsDefaultValue(WeldingEfThroat))
            {
                WeldingEfThroat = 0;
            }
            if (plugin.IsDefaultValue(WeldingRootOpening))
            {
                WeldingRootOpening = 0;
            }
            if (plugin.IsDefaultValue(WeldingConnect))
            {
                WeldingConnect = 0;
            }
            // An unset or zero Z magnitude is replaced by -999. The Compare.ZR call makes an exact
            // zero count as unset too.
            if (plugin.IsDefaultValue(MagnitudeZ) || Compare.ZR(MagnitudeZ))
            {
                MagnitudeZ = -999;
            }
            // An unset point-load flag becomes 0.
            if (plugin.IsDefaultValue(CreatePointLoad))
            {
                CreatePointLoad = 0;
            }
            if (plugin.IsDefaultValue(TopLevelLimit) || TopLevelLimit == 0)
            {
                TopLevelLimit = Constants.DefaultLevelLimit;
            }
            if (plugin.IsDefaultValue(BottomLevelLimit) || BottomLevelLimit == 0)
            {
                BottomLevelLimit = Constants.DefaultLevelLimit;
            }
            // An unset filter name is taken from the string table.
            if (plugin.IsDefaultValue(StandardFilter))
            {
                StandardFilter = EmbeddedStringTable.GetString(20153);
            }
            // An unset left or right limit becomes 0, with no zero-to-default rule like the one
            // used for the top and bottom limits.
            if (plugin.IsDefaultValue(LeftLevelLimit))
            {
                LeftLevelLimit = 0;
            }
            if (plugin.IsDefaultValue(RightLevelLimit))
            {
                RightLevelLimit = 0;
            }
        }
    }
}
