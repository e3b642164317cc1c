/*
 * Holds the plugin's input values as public fields, each bound by its StructuresField attribute to
 * a named attribute. The attribute string is the key that must match, not the field name. Fields
 * fall into groups: the main beam's cut and offsets, the start and end support pieces, profile,
 * material and numbering for each part kind, weld settings paired above and below, and load and
 * level limits. Integers hold option selectors, doubles hold sizes and offsets, and strings hold
 * profile, material and naming text.
 */
using Tekla.Structures.Plugins;

namespace CS_Trimming_steel_Net_m036
{
    /// <summary>
    /// There are no methods or constructor, so every field holds the C# default of zero or null
    /// until it is set from its attribute.
    /// </summary>
    public class StructuresData
    {
        [StructuresField("mainBeamCross")]
        public int mainBeamCross;

        [StructuresField("mainBeamOffset")]
        public double mainBeamOffset;

        [StructuresField("mainBeamCut")]
        public int mainBeamCut;

        /// <summary>
        /// From here on, several attribute strings are shortened forms that differ from their field
        /// names. Renaming a field keeps the binding, but editing the string breaks it.
        /// </summary>
        [StructuresField("mainBeamCutIn")]
        public double mainBeamCutInside;
        [StructuresField("mainBeamCutBot")]
        public double mainBeamCutBottom;
        [StructuresField("MBCutStartSideOfs")]
        public double mainBeamCutStartSideOffset;
        [StructuresField("MBCutStartBotOfs")]
        public double mainBeamCutStartBottomOffset;
        [StructuresField("MBCutEndSideOfs")]
        public double mainBeamCutEndSideOffset;
        [StructuresField("MBCutEndBotOfs")]
        public double mainBeamCutEndBottomOffset;

        /// <summary>
        /// The start support piece has L and C offsets here and an R offset further down; the
        /// suffix letters are used as they stand.
        /// </summary>
        [StructuresField("supHandOffsetL")]
        public double supHandOffsetL;
        [StructuresField("sHandOffsetUpSt")]
        public double supHandOffsetUpStart;

        [StructuresField("supHandOffsetC")]
        public double supHandOffsetC;
        [StructuresField("supHandLength")]
        public double supHandLength;
        [StructuresField("supHandInCut")]
        public double supHandInCutLength;
        [StructuresField("supHandOutCut")]
        public double supHandOutCutLength;
        [StructuresField("SHStartCutType")]
        public int supHandStartCutType;
        [StructuresField("supHandStartCut")]
        public double supHandStartCutLength;
        [StructuresField("supHandCutDir")]
        public int supHandStartCutDirection;

        /// <summary>
        /// The attribute string has no R suffix although the field does; the string is what binds
        /// the value.
        /// </summary>
        [StructuresField("supHandOffset")]
        public double supHandOffsetR;
        [StructuresField("sHandOffsetUpEnd")]
        public double supHandOffsetUpEnd;

        /// <summary>
        /// These end-side fields mirror the start-side group from supHandOffsetC to
        /// supHandStartCutDirection one for one, under names ending in End.
        /// </summary>
        [StructuresField("supHandLenEnd")]
        public double supHandLengthEnd;
        [StructuresField("supHandOffsetCEnd")]
        public double supHandOffsetCenterEnd;
        [StructuresField("supHandInCutEnd")]
        public double supHandEndInCutLength;
        [StructuresField("supHandOutCutEnd")]
        public double supHandEndOutCutLength;
        [StructuresField("SHEndCutType")]
        public int supHandEndCutType;
        [StructuresField("supHandEndCut")]
        public double supHandEndCutLength;
        [StructuresField("supHandCutDirEnd")]
        public int supHandEndCutDirection;

        [StructuresField("mainBeamProfile")]
        public string mainBeamProfile;
        [StructuresField("prefixMainBeam")]
        public string prefixMainBeam;
        [StructuresField("prefix2MainBeam")]
        public string prefix2MainBeam;
        /// <summary>
        /// Numbering is held as two prefix strings and two integer start numbers, for the main beam
        /// here and again for the support pieces.
        /// </summary>
        [StructuresField("startNumMBeam")]
        public int startNumMBeam;
        [StructuresField("startNum2MBeam")]
        public int startNum2MBeam;

        [StructuresField("mainBeamMaterial")]
        public string mainBeamMaterial;
        [StructuresField("nameMBeam")]
        public string nameMBeam;
        [StructuresField("classMBeam")]
        public string classMBeam;
        [StructuresField("commentMBeam")]
        public string commentMBeam;

        /// <summary>
        /// Profile and rotation are kept separately for the start and end support pieces, while the
        /// material, name, class, comment and numbering below are shared by both.
        /// </summary>
        [StructuresField("supHandProfile")]
        public string supHandProfileStart;
        [StructuresField("supHandRotate")]
        public int supHandRotateStart;
        [StructuresField("supHandProfileEnd")]
        public string supHandProfileEnd;
        [StructuresField("supHandRotateEnd")]
        public int supHandRotateEnd;
        [StructuresField("prefixSupHand")]
        public string prefixSupHand;
        [StructuresField("prefix2SupHand")]
        public string prefix2SupHand;
        [StructuresField("startNumSHand")]
        public int startNumSHand;
        [StructuresField("startNum2SHand")]
        public int startNum2SHand;

        [StructuresField("supHandMaterial")]
        public string supHandMaterial;
        [StructuresField("nameSupHand")]
        public string nameSupHand;
        [StructuresField("classSupHand")]
        public string classSupHand;
        [StructuresField("commentSupHand")]
        public string commentSupHand;

        /// <summary>
        /// Size, type, angle, contour, finish, length and pitch come in Above and Below pairs; the
        /// fields from WeldingEdge on hold one value each.
        /// </summary>
        [StructuresField("WeldingSizeAbove")]
        public double weldingSizeAbove;
        [StructuresField("WeldingSizeBelow")]
        public double weldingSizeBelow;
        [StructuresField("WeldingTypeAbove")]
        public int weldingTypeAbove;
        [StructuresField("WeldingTypeBelow")]
        public int weldingTypeBelow;
        [StructuresField("WeldingAngleAbove")]
        public double weldingAngleAbove;
        [StructuresField("WeldingAngleBelow")]
        public double weldingAngleBelow;
        [StructuresField("WeldingContourAbove")]
        public int weldingContourAbove;
        [StructuresField("WeldingContourBelow")]
        public int weldingContourBelow;
        [StructuresField("WeldingFinishAbove")]
        public int weldingFinishAbove;
        [StructuresField("WeldingFinishBelow")]
        public int weldingFinishBelow;
        [StructuresField("WeldingLengthAbove")]
        public double weldingLengthAbove;
        [StructuresField("WeldingLengthBelow")]
        public double weldingLengthBelow;
        [StructuresField("WeldingPitchAbove")]
        public double weldingPitchAbove;
        [StructuresField("WeldingPitchBelow")]
        public double weldingPitchBelow;
        [StructuresField("WeldingEdge")]
        public int weldingEdge;
        [StructuresField("WeldingShop")]
        public int weldingShop;
        [StructuresField("WeldingRFT")]
        public double weldingRFT;
        [StructuresField("WeldingStitch")]
        public int weldingStitch;
        [StructuresField("WeldingText")]
        public string weldingText;
        [StructuresField("WeldingEfThroat")]
        public double weldingEfThroat;
        [StructuresField("WeldingRootOpening")]
        public double weldingRootOpening;
        [StructuresField("WeldingConnect")]
        public int weldingConnect;

        /// <summary>
        /// The last group holds a load magnitude with its integer switch, four level limits and a
        /// filter string. botLevelLimit binds to bottomLevelLimit and standFilter to
        /// standardFilter.
        /// </summary>
        [StructuresField("magnitude_Z")]
        public double magnitude_Z;
        [StructuresField("createPointLoad")]
        public int createPointLoad;
        [StructuresField("topLevelLimit")]
        public double topLevelLimit;
        [StructuresField("botLevelLimit")]
        public double bottomLevelLimit;
        [StructuresField("standFilter")]
        public string standardFilter;
        [StructuresField("leftLevelLimit")]
        public double leftLevelLimit;
        [StructuresField("rightLevelLimit")]
        public double rightLevelLimit;
    }
}
