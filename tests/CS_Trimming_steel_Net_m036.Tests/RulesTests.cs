/*
 * Checks the rules in TrimmingSettings, Constants, PolygonTools and the plug-in's private
 * GetSectionDepth without building a full run. Defaults creates settings from data where only the
 * named fields have values and then applies ApplyDefaults, so each test shows how an empty, zero
 * or negative field is filled in. Expected strings are compared exactly as written.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using Xunit;
using static CS_Trimming_steel_Net_m036.Tests.TestModel;
using InputDefinition = Tekla.Structures.Plugins.PluginBase.InputDefinition;

namespace CS_Trimming_steel_Net_m036.Tests
{
    public class RulesTests
    {
        private static TrimmingSettings Defaults(params (string field, object value)[] values)
        {
            // The plug-in is built on all-empty data. Only the settings get the values under test.
            TrimmingSettings settings = new TrimmingSettings(new CSTrimmingsteelNetm036Plugin(Data()), Data(values));
            settings.ApplyDefaults();
            return settings;
        }

        [Fact]
        public void ApplyDefaultsMirrorsOneSidedEntries()
        {
            // Each pair is given on one side only. ApplyDefaults copies that side, so offset L 25
            // gives R 25, up-end 7 gives up-start 7, and the length and in-cut length are copied
            // to their end fields.
            TrimmingSettings settings = Defaults(("supHandOffsetL", 25.0), ("supHandOffsetUpEnd", 7.0),
                ("supHandProfileEnd", "PL100*10"), ("supHandLength", 150.0), ("supHandInCutLength", 30.0));

            Assert.Equal(25, settings.SupHandOffsetR);
            Assert.Equal(7, settings.SupHandOffsetUpStart);
            Assert.Equal("PL100*10", settings.SupHandProfileStart);
            Assert.Equal(150, settings.SupHandLengthEnd);
            Assert.Equal(30, settings.SupHandEndInCutLength);
        }

        [Fact]
        public void ApplyDefaultsFallsBackWhereBothSidesAreEmptyOrZero()
        {
            // A length of 0 counts as empty on both sides and falls back to 120. A magnitude of 0
            // becomes -999, a bottom limit of 0 becomes 1000, and a left limit of 0 stays 0.
            TrimmingSettings settings = Defaults(("supHandLength", 0.0), ("magnitude_Z", 0.0), ("topLevelLimit", -500.0),
                ("bottomLevelLimit", 0.0), ("mainBeamCutInside", -4.0), ("leftLevelLimit", 0.0));

            Assert.Equal(new[] { 0.0, 0.0, 0.0, 0.0 }, new[] { settings.SupHandOffsetR, settings.SupHandOffsetL, settings.SupHandOffsetUpStart, settings.SupHandOffsetUpEnd });
            Assert.Equal(new[] { "28057", "28057", "28057" }, new[] { settings.MainBeamProfile, settings.SupHandProfileStart, settings.SupHandProfileEnd });
            Assert.Equal(120, settings.SupHandLength);
            Assert.Equal(120, settings.SupHandLengthEnd);
            Assert.Equal(-999, settings.MagnitudeZ);
            // A negative top limit comes back with its sign dropped, so -500 becomes 500.
            Assert.Equal(500, settings.TopLevelLimit);
            Assert.Equal(1000, settings.BottomLevelLimit);
            // A negative cut-inside value becomes 0, while an empty one becomes 10.
            Assert.Equal(0, settings.MainBeamCutInside);
            Assert.Equal(10, Defaults().MainBeamCutInside);
            Assert.Equal(new[] { 1000.0, 1000.0 }, new[] { Defaults().TopLevelLimit, Defaults().BottomLevelLimit });
            Assert.Equal(0, settings.LeftLevelLimit);
            Assert.Equal("20153", settings.StandardFilter);
        }

        [Fact]
        public void SetInputsMarksMissingOrWrongInputsInvalid()
        {
            InputDefinition point = new InputDefinition(new Point(1, 2, 3));
            InputDefinition row = new InputDefinition(new ArrayList());
            // The inputs are valid only as exactly two points followed by the row list. A null
            // list, a missing row, or the row in the wrong place all leave the settings invalid.
            var cases = new[]
            {
                null,
                new List<InputDefinition> { point, point },
                new List<InputDefinition> { row, point, row },
            };
            foreach (List<InputDefinition> inputs in cases)
            {
                TrimmingSettings settings = Defaults();
                settings.SetInputs(inputs);
                Assert.False(settings.IsValid);
            }
            TrimmingSettings valid = Defaults();
            valid.SetInputs(new List<InputDefinition> { point, point, row });
            Assert.True(valid.IsValid);
        }

        [Fact]
        public void ConstantsMapDropdownIndexesAndSplitTheEndings()
        {
            // Indexes 0 to 8 map in order onto the endings, and any index outside that range, such
            // as -1 or 9, gives NoCut.
            Assert.Equal(Enumerable.Range(0, 9).Cast<Constants.SupportHandEnding>(), Enumerable.Range(0, 9).Select(Constants.GetSupportHandEndingType));
            Assert.Equal(Constants.SupportHandEnding.NoCut, Constants.GetSupportHandEndingType(-1));
            Assert.Equal(Constants.SupportHandEnding.NoCut, Constants.GetSupportHandEndingType(9));
            // For the main beam, 0 means no cut, -3 gives the parallel cut and 7 the perpendicular
            // cut.
            Assert.Equal(Constants.MainBeamCutDirection.NoCut, Constants.GetMainBeamCutDirection(0));
            Assert.Equal(Constants.MainBeamCutDirection.ParallelToSlabCut, Constants.GetMainBeamCutDirection(-3));
            Assert.Equal(Constants.MainBeamCutDirection.PerpendicularCut, Constants.GetMainBeamCutDirection(7));

            // Together the two lists cover all eight endings other than NoCut.
            var all = Constants.WithoutBorderPart.Concat(Constants.CutWithBorderPart).ToList();
            Assert.Equal(8, all.Distinct().Count());
            Assert.DoesNotContain(Constants.SupportHandEnding.NoCut, all);
            Assert.All(Constants.EndingWithExactPoint, e => Assert.EndsWith("WithExactPoint", e.ToString()));
            Assert.Equal("28002", Constants.GetProtectedVersion());
        }

        [Fact]
        public void GetSectionPolygonCutsAPartAcrossAndPolygonsOverlapFindsContainedPoints()
        {
            Empty();
            Beam beam = Insert("B", "PL300*10", new Point(0, 0, 0), new Point(1000, 0, 0));
            // The plane crosses the beam at X 500, halfway along it, with its axes along -Z and
            // -Y.
            Plane plane = new Plane { Origin = new Point(500, 0, 0), AxisX = new Vector(0, 0, -100), AxisY = new Vector(0, -100, 0) };

            Polygon section = PolygonTools.GetSectionPolygon(beam, new Model(), plane);

            // The section's Z moves into X, so the 300 high and 10 wide plate reads as 300 by 10 in X and Y.
            List<Point> points = section.Points.Cast<Point>().ToList();
            Assert.Equal(4, points.Count);
            Assert.Equal(300, points.Max(p => p.X) - points.Min(p => p.X), 3);
            Assert.Equal(10, points.Max(p => p.Y) - points.Min(p => p.Y), 3);
            Assert.All(points, p => Assert.Equal(0, p.Z));
            // A plane at X 2000 lies past the beam's end at X 1000, so the section has no points.
            Assert.Empty(PolygonTools.GetSectionPolygon(beam, new Model(), new Plane { Origin = new Point(2000, 0, 0), AxisX = plane.AxisX, AxisY = plane.AxisY }).Points);

            // The square spans 0 to 10. The inner square spans 2 to 4 and lies inside it, while
            // apart lies far outside both.
            Polygon square = Square(0, 0, 10), inner = Square(2, 2, 2), apart = Square(50, 50, 5);
            // These cases show the first flag testing the second polygon against the first and the
            // second flag testing the third polygon against the first. With both flags clear the
            // result is false.
            Assert.True(PolygonTools.PolygonsOverlap(square, inner, apart, true, false));
            Assert.False(PolygonTools.PolygonsOverlap(square, inner, apart, false, false));
            Assert.False(PolygonTools.PolygonsOverlap(apart, apart, inner, false, true));
            Assert.True(PolygonTools.PolygonsOverlap(square, apart, inner, false, true));
        }

        /// <summary>
        /// A square at Z 0 with its first corner at (x, y) and sides of length size, listed
        /// counter-clockwise.
        /// </summary>
        private static Polygon Square(double x, double y, double size) => new Polygon
        {
            Points = new ArrayList { new Point(x, y, 0), new Point(x + size, y, 0), new Point(x + size, y + size, 0), new Point(x, y + size, 0) }
        };

        [Fact]
        public void GetSectionDepthReadsTheProfileString()
        {
            CSTrimmingsteelNetm036Plugin plugin = new CSTrimmingsteelNetm036Plugin(Data());
            // The last argument is passed as an empty string.
            double Depth(string profile, string symbol) => (double)Call(plugin, "GetSectionDepth", profile, symbol, "");

            // Each symbol takes a different number from the profile: the value after '*', the
            // value after '/', the first number, or the second of three. A profile with no numbers
            // gives 0.
            Assert.Equal(10, Depth("PL300*10", "28060"));
            Assert.Equal(8, Depth("BL200*10/8", "23908"));
            Assert.Equal(300, Depth("PL300*10", "23826"));
            Assert.Equal(300, Depth("PL300*10", "23915"));
            Assert.Equal(150, Depth("BL200*150*8", "23915"));
            Assert.Equal(200, Depth("BL200*150*8", "23826"));
            Assert.Equal(0, Depth("PL", "23915"));
        }
    }
}
