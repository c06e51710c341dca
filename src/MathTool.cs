/*
 * Finds where two segments cross in the XY plane, ignoring z. It solves the two infinite lines by
 * slope and intercept, with special cases for vertical lines. It keeps the point only if it lies
 * inside both segments' bounding boxes, and otherwise returns Vector3.zero.
 */
using UnityEngine;

public static class MathTool
{
    /// <summary>
    /// 计算两条线段的交点，没有交点时返回Vector3.zero
    /// </summary>
    public static Vector3 GetIntersection(Vector3 lineAStart, Vector3 lineAEnd, Vector3 lineBStart, Vector3 lineBEnd)
    {
        float ax1 = lineAStart.x;
        float ay1 = lineAStart.y;
        float ax2 = lineAEnd.x;
        float ay2 = lineAEnd.y;
        float bx1 = lineBStart.x;
        float by1 = lineBStart.y;
        float bx2 = lineBEnd.x;
        float by2 = lineBEnd.y;

        // Exact float equality picks the vertical case, so a nearly vertical segment takes the
        // general branch with a very large slope.
        bool aVertical = ax1 == ax2;
        bool bVertical = bx1 == bx2;

        // 两条都竖直或都水平时视为无交点
        if (aVertical && bVertical)
        {
            return Vector3.zero;
        }
        if (ay1 == ay2 && by1 == by2)
        {
            return Vector3.zero;
        }

        float crossX;
        float crossY;
        if (aVertical)
        {
            float slopeB = (by2 - by1) / (bx2 - bx1);
            float offsetB = -slopeB * bx1 + by1;
            crossX = ax1;
            crossY = offsetB + slopeB * ax1;
        }
        else if (bVertical)
        {
            float slopeA = (ay2 - ay1) / (ax2 - ax1);
            float offsetA = -slopeA * ax1 + ay1;
            crossX = bx1;
            crossY = offsetA + slopeA * bx1;
        }
        else
        {
            // Example: A (0,0)-(2,2) and B (0,2)-(2,0) give slopeA 1, offsetA 0, slopeB -1,
            // offsetB 2, so crossX = (0-2)/(-1-1) = 1 and crossY = 1.
            float slopeA = (ay2 - ay1) / (ax2 - ax1);
            float offsetA = -slopeA * ax1 + ay1;
            float slopeB = (by2 - by1) / (bx2 - bx1);
            float offsetB = -slopeB * bx1 + by1;
            // For parallel lines the divisor is zero, giving infinity or NaN, and the bounding box
            // test rejects both.
            crossX = (offsetA - offsetB) / (slopeB - slopeA);
            crossY = offsetB + slopeB * crossX;
        }

        if (IsInsideLine(lineAStart, lineAEnd, crossX, crossY) && IsInsideLine(lineBStart, lineBEnd, crossX, crossY))
        {
            return new Vector3(crossX, crossY, 0f);
        }
        return Vector3.zero;
    }

    /// <summary>
    /// 点是否落在线段的包围盒内
    /// </summary>
    private static bool IsInsideLine(Vector3 start, Vector3 end, float x, float y)
    {
        // Testing both orderings lets the endpoints come in either direction; since the point
        // already lies on both lines, being inside both boxes puts it on both segments.
        bool insideX = (x >= start.x && x <= end.x) || (x >= end.x && x <= start.x);
        bool insideY = (y >= start.y && y <= end.y) || (y >= end.y && y <= start.y);
        return insideX && insideY;
    }
}
