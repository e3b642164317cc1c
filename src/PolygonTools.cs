/*
 * Builds a flat section outline of a model part and tests outlines for overlap. GetSectionPolygon
 * cuts the part's solid with a plane and keeps the first returned contour. It removes repeats,
 * spikes and straight-through vertices, then moves each point's Z into X and zeroes Z.
 * PolygonsOverlap then asks whether any vertex of one outline lies inside another.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using Tekla.Structures.Geometry3d;
using T3D = Tekla.Structures.Geometry3d;
using Tekla.Structures.Model;
using M = Tekla.Structures.Model;
using cs_net_lib;
using Constants = CS_Trimming_steel_Net_m036.Constants;

internal static class PolygonTools {

    //----------------------------------

    public static Polygon GetSectionPolygon(Part part, M.Model model, Plane plane) {

        Polygon p = new Polygon();
        Point origin = plane.Origin;
        Point pointOnAxisX = new Point(plane.Origin + plane.AxisX);
        Point pointOnAxisY = new Point(plane.Origin + plane.AxisY);

        PlaneSolidIntersect psi = new PlaneSolidIntersect(model);
        ArrayList inter_res = psi.PlaneIntersectPolygonsWithHoles(part, origin, pointOnAxisX, pointOnAxisY, Solid.SolidCreationTypeEnum.HIGH_ACCURACY);

        // When the plane misses the part the polygon stays empty. Only element [0][0] of the
        // nested result is used, so later polygons and inner contours are ignored.
        if (inter_res.Count > 0) {
            // внешний контур
            p = cs_net_lib.Extensions.Extensions.ToPolygon((inter_res[0] as ArrayList)[0] as ArrayList);

            // This removes spikes that return to the point two steps back, which the single-vertex
            // angle pass that follows does not handle.
            RemoveDoublePoint(ref p);

            RemoveWrongDirPoint(ref p);
        }

        AngleFixContour(ref p);

        return p;
    }
    //--------------------------------------
    public static bool PolygonsOverlap(Polygon GirderPoly, Polygon SuppPoly, Polygon GirderPolyAnotherSide, bool doubleSideCut, bool forShortBeam = true) {
        // Returns true at the first test that finds a vertex of one outline inside another. Girder
        // and support are compared both ways only when doubleSideCut is set, and the girder
        // against its other side only when forShortBeam is set. With both flags false the result
        // is false.
        bool isContourFitted = false;

        if (doubleSideCut)
            isContourFitted = CheckIfContourAreInside(GirderPoly, SuppPoly);

        if (isContourFitted)
            return isContourFitted;

        if (doubleSideCut)
            isContourFitted = CheckIfContourAreInside(SuppPoly, GirderPoly);

        if (!forShortBeam || isContourFitted)
            return isContourFitted;

        isContourFitted = CheckIfContourAreInside(GirderPoly, GirderPolyAnotherSide);
        if (isContourFitted)
            return isContourFitted;

        isContourFitted = CheckIfContourAreInside(GirderPolyAnotherSide, GirderPoly);
        return isContourFitted;
    }

    //--------------------------------------------------------
    // проверка вхождения точек контура p2 в контур p1
    private static bool CheckIfContourAreInside(Polygon p1, Polygon p2) {
        // One vertex of p2 inside p1 is enough for true, and an empty p2 gives false. This is why
        // callers test both directions.
        bool isInsidePolygon = false;
        int i = 0;
        while (i < p2.Points.Count) {
            if (isInsidePolygon) {
                break;
            }
            isInsidePolygon = cs_net_lib.Geo.IsPointInsidePolygon2D(p1, p2.Points[i] as Point, false);
            ++i;
        }
        return isInsidePolygon;
    }

    //-----------------------------------

    private static bool IsBetween(double valueToCheck, double targetDouble, double diff) {
        // Inclusive band: for target 180 and diff 2, values from 178 to 182 pass.
        return (cs_net_lib.Compare.LE(valueToCheck, (targetDouble + diff)) && cs_net_lib.Compare.GE(valueToCheck, (targetDouble - diff)));
    }

    //-----------------------------------Method----------
    private static void RemoveDoublePoint(ref Polygon p1) {
        // The first pass drops a point equal to its input predecessor, so A,A,B becomes A,B. p1
        // must hold at least one point.
        Polygon p2 = new Polygon();
        p2.Points.Add(p1.Points[0]);
        int i = 1;
        while (i < p1.Points.Count) {
            if (!cs_net_lib.Geo.CompareTwoPoints3D((p1.Points[i] as Point), (p1.Points[(i - 1)] as Point))) {
                p2.Points.Add(p1.Points[i]);
            }
            ++i;
        }

        p1 = p2;

        if (p1.Points.Count <= 2) {
            return;
        }

        // j runs at k+2, wrapping to 0 past the end. A match marks a spike k, k+1, k, and both the
        // repeat and the tip go. Example: A,B,A,C with k=0, j=2 removes index 2, then index 1,
        // leaving A,C.
        int j = 1;
        int k = 0;
        while (k < p1.Points.Count) {
            j++;
            if (j > (p1.Points.Count - 1)) {
                j = 0;
            }
            if (cs_net_lib.Geo.CompareTwoPoints3D((p1.Points[k] as Point), (p1.Points[j] as Point)) && (p1.Points.Count > 1)) {
                p1.Points.RemoveAt(j);
                if (k < p1.Points.Count - 1) {
                    p1.Points.RemoveAt(k + 1);
                }
                // Past the end the spike wraps to index 0; when the match was index 0, the spike has
                // moved down to k.
                else if (j > 0 || k < p1.Points.Count) {
                    p1.Points.RemoveAt(j > 0 ? 0 : k);
                }
            }
            k++;
        }
    }


    private static void RemoveWrongDirPoint(ref Polygon p1) {
        Polygon p2 = new Polygon();
        p2.Points.Add(p1.Points[0]);

        // отбросить совпадающие и слишком близкие точки
        //-----------------------------------------------
        int i = 1;
        // Each point is compared with its input predecessor, not the last point kept. In a chain
        // of steps each within PointTolerance, every point after the chain's first is dropped.
        while (i < p1.Points.Count) {
            if (!cs_net_lib.Geo.CompareTwoPoints3D(p1.Points[i] as Point, p1.Points[i - 1] as Point)) {
                if (cs_net_lib.Compare.GT(Distance.PointToPoint(p1.Points[i] as Point, p1.Points[i - 1] as Point), Constants.PointTolerance)) {
                    p2.Points.Add(p1.Points[i]);
                }
            }
            i++;
        }

        p1 = p2;
        p2 = new Polygon();

        // A triangle or smaller is returned as is.
        if (p1.Points.Count <= 3) {
            return;
        }

        // 180 - это прямая; 0 - это точки совпадают
        //-----------------------------------------------
        double d = AngBetwPntWithCent(p1.Points[p1.Points.Count - 1] as Point, p1.Points[0] as Point, p1.Points[1] as Point);
        if (!IsBetween(d, 180.0, Constants.LineAngleTolerance) && !IsBetween(d, 0.0, Constants.LineAngleTolerance)) {
            p2.Points.Add(p1.Points[0] as Point);
        }

        for (int x = 2; x < p1.Points.Count; x++) {
            d = AngBetwPntWithCent(p1.Points[x - 2] as Point, p1.Points[x - 1] as Point, p1.Points[x] as Point);
            if (!IsBetween(d, 180.0, Constants.LineAngleTolerance) && !IsBetween(d, 0.0, Constants.LineAngleTolerance)) {
                p2.Points.Add(p1.Points[x - 1] as Point);
            }
        }

        d = AngBetwPntWithCent(p1.Points[p1.Points.Count - 2] as Point, p1.Points[p1.Points.Count - 1] as Point, p1.Points[0] as Point);
        if (!IsBetween(d, 180.0, Constants.LineAngleTolerance) && !IsBetween(d, 0.0, Constants.LineAngleTolerance)) {
            p2.Points.Add(p1.Points[p1.Points.Count - 1] as Point);
        }

        p1 = p2;
    }

    //------------------
    // угол между векторами от 0 до 360
    private static double GetAngle(Vector a, Vector b) {
        // GetAngleBetween gives 0 to pi in radians, scaled here to degrees. A positive X in the
        // cross product mirrors the angle, so 90 becomes 270.
        double angle = a.GetAngleBetween(b) * 57.29577951308232;
        if (cs_net_lib.Compare.GT(a.GetNormal().Cross(b.GetNormal()).GetNormal().X, 0.0)) {
            angle = (360 - angle);
        }
        return angle;
    }

    // переносит Z в X и обнуляет Z у точек контура
    private static void AngleFixContour(ref Polygon p) {
        int i = 0;
        while (i < p.Points.Count) {
            // X becomes the old Z, and Z becomes 0.
            Point pc = new Point(p.Points[i] as Point);
            pc.X = pc.Z;
            pc.Z = 0;

            p.Points[i] = pc;
            i++;
        }
        return;
    }

    //--------Угол между 2 сегментами контура
    private static double AngBetwPntWithCent(Point startPoint, Point centrePoint, Point endPoint) {

        // Both vectors point away from the centre, so a straight run gives 180 and a doubled-back
        // point gives 0. Normalizing leaves the angle unchanged.
        Vector v1 = new Vector(startPoint - centrePoint);
        Vector v2 = new Vector(endPoint - centrePoint);

        v1.Normalize();
        v2.Normalize();

        return GetAngle(v1, v2);

    }

    //------------
}
