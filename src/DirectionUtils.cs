/*
 * Converts between angles, vectors and the game's direction enums, and sets which way a transform
 * faces. Angles are in degrees, clockwise from straight up: AngleToUnaryVector puts sin in x and
 * cos in y, and VectorToAngle360 reads the same convention back. Direction values are relative to
 * facing, so VectorToEnum needs facingRight to tell Forward from Back, while MapDirection is
 * absolute on a grid. ClockwiseDirections is the ring that TurnDirection and Reverse step around.
 * Most methods are pure; SetFacingRight and AlignFacing change a transform's local scale, and the
 * side helpers may draw random values or read the main camera position.
 */
using Rewired;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class DirectionUtils
{
    /// <summary>
    /// Order matters: the eight non-neutral directions run clockwise from Up, so index + n is n
    /// eighth-turns clockwise. Neutral is not in the list.
    /// </summary>
    static List<Direction> ClockwiseDirections = new Direction[] { Direction.Up, Direction.UpForward, Direction.Forward, Direction.DownForward, Direction.Down, Direction.DownBack, Direction.Back, Direction.UpBack }.ToList();
    /// <summary>
    /// Scale that makes the diagonal vectors in EnumToUnaryVector unit length.
    /// </summary>
    static float invSqrt2 = 1.0f / Mathf.Sqrt(2.0f);

    /// <summary>
    /// Wraps into [0, 360) by adding 360 until the value is non-negative, then taking the
    /// remainder. For example, -30 becomes 330 and 725 becomes 5; a large negative input takes one
    /// loop pass per full turn.
    /// </summary>
    public static float NormalizeAngle(float angle)
    {
        while (angle < 0.0f)
            angle += 360.0f;

        return angle % 360.0f;
    }

    /// <summary>
    /// Reflects an angle across the vertical axis, so 90 becomes 270. An input of 0 gives 360, not
    /// 0.
    /// </summary>
    public static float MirrorAngle(this float angle)
    {
        return 360.0f - angle;
    }

    /// <summary>
    /// Smallest unsigned gap around the circle for inputs in [0, 360), always between 0 and 180.
    /// For example, 350 and 10 differ by 340, which is mirrored to 20.
    /// </summary>
    public static float ClosestAngleDif(float angle1, float angle2)
    {
        float angleDif = Mathf.Abs(angle1 - angle2);
        if (angleDif > 180.0f)
            angleDif = MirrorAngle(angleDif);

        return angleDif;
    }

    /// <summary>
    /// Unsigned angle from up, from 0 to 180, so vectors the same distance left and right of up
    /// give the same value.
    /// </summary>
    public static float VectorToAngle180(Vector2 vector)
    {
        return Vector2.Angle(Vector2.up, vector);
    }

    /// <summary>
    /// Extends the 180-degree angle to a clockwise angle in [0, 360]. Vectors with x &lt; 0 are
    /// mirrored: (-1, 0) first gives 90, which becomes 270.
    /// </summary>
    public static float VectorToAngle360(this Vector2 vector)
    {
        float angle = VectorToAngle180(vector);
        if (vector.x < 0.0f)
            angle = MirrorAngle(angle);

        return angle;
    }

    /// <summary>
    /// Inverse of VectorToAngle360: 0 gives up (0, 1) and 90 gives right (1, 0).
    /// </summary>
    public static Vector2 AngleToUnaryVector(this float angle)
    {
        return new Vector2(Mathf.Sin(Mathf.Deg2Rad * angle), Mathf.Cos(Mathf.Deg2Rad * angle));
    }

    /// <summary>
    /// Forward and Back map to +x and -x whatever the facing. Diagonals are scaled by invSqrt2, and
    /// values not listed stay at zero.
    /// </summary>
    public static Vector2 EnumToUnaryVector(this Direction direction)
    {
        Vector2 vector = Vector2.zero;
        switch (direction)
        {
            case Direction.Neutral: vector = Vector2.zero; break;
            case Direction.Up: vector = Vector2.up; break;
            case Direction.UpForward: vector = (Vector2.up + Vector2.right) * invSqrt2; break;
            case Direction.Forward: vector = Vector2.right; break;
            case Direction.DownForward: vector = (Vector2.right + Vector2.down) * invSqrt2; break;
            case Direction.Down: vector = Vector2.down; break;
            case Direction.DownBack: vector = (Vector2.down + Vector2.left) * invSqrt2; break;
            case Direction.Back: vector = Vector2.left; break;
            case Direction.UpBack: vector = (Vector2.left + Vector2.up) * invSqrt2; break;
        }
        return vector;
    }

    /// <summary>
    /// Grid version: North is +y and East is +x. Neutral and values not listed give zero.
    /// </summary>
    public static Vector2i EnumToUnaryVector(MapDirection direction)
    {
        Vector2i vector = Vector2i.zero;
        switch (direction)
        {
            case MapDirection.Neutral: vector = Vector2i.zero; break;
            case MapDirection.North: vector = Vector2i.up; break;
            case MapDirection.East: vector = Vector2i.right; break;
            case MapDirection.South: vector = Vector2i.down; break;
            case MapDirection.West: vector = Vector2i.left; break;
        }
        return vector;
    }

    public static Direction VectorToEnum(Vector2 vector, bool facingRight)
    {
        Direction direction;

        float horizontal = vector.x;
        float vertical = vector.y;

        // A component counts as zero when it is less than a third of the other, so input within
        // about 18.4 degrees of an axis snaps to that axis. For example, (0.2, 0.9): 0.2 < 0.3, so
        // horizontal is dropped and the result is Up. Otherwise the vector is read as a diagonal.
        if (Mathf.Abs(horizontal) < Mathf.Abs(vertical) / 3.0f)
            horizontal = 0.0f;
        else if (Mathf.Abs(vertical) < Mathf.Abs(horizontal) / 3.0f)
            vertical = 0.0f;

        // Forward means the horizontal part points the way the character faces. With facingRight
        // false, negative x is forward.
        bool forwardHorizontal = (horizontal > 0.0f && facingRight) || (horizontal < 0.0f && !facingRight);
        // Only a vector with both parts zero after snapping gives Neutral.
        if (vertical == 0.0f)
        {
            if (horizontal == 0.0f)
                direction = Direction.Neutral;
            else
                direction = forwardHorizontal ? Direction.Forward : Direction.Back;
        }
        else if (horizontal == 0.0f)
            direction = vertical > 0.0f ? Direction.Up : Direction.Down;
        else if (forwardHorizontal)
            direction = vertical > 0.0f ? Direction.UpForward : Direction.DownForward;
        else
            direction = vertical > 0.0f ? Direction.UpBack : Direction.DownBack;

        return direction;
    }

    /// <summary>
    /// Snaps to the eight-way Direction first, then returns its clockwise angle relative to facing,
    /// with Forward as 90. Neutral gives -1, so callers must check for it before using the result
    /// as an angle.
    /// </summary>
    public static int VectorToLockedAngle(Vector2 vector, bool facingRight)
    {
        int angle = -1;
        switch (VectorToEnum(vector, facingRight))
        {
            case Direction.Neutral: angle = -1; break;
            case Direction.Up: angle = 0; break;
            case Direction.UpForward: angle = 45; break;
            case Direction.Forward: angle = 90; break;
            case Direction.DownForward: angle = 135; break;
            case Direction.Down: angle = 180; break;
            case Direction.DownBack: angle = 225; break;
            case Direction.Back: angle = 270; break;
            case Direction.UpBack: angle = 315; break;
        }
        return angle;
    }

    /// <summary>
    /// Picks the dominant axis. On a tie such as (2, -2) the vertical axis wins, giving South; a
    /// zero vector gives Neutral.
    /// </summary>
    public static MapDirection VectorToMapDirection(Vector2i vector)
    {
        MapDirection direction = MapDirection.Neutral;

        if (vector.x != 0 || vector.y != 0)
        {
            if (Mathf.Abs(vector.x) > Mathf.Abs(vector.y))
                direction = vector.x > 0 ? MapDirection.East : MapDirection.West;
            else
                direction = vector.y > 0 ? MapDirection.North : MapDirection.South;
        }

        return direction;
    }

    /// <summary>
    /// Names the pair of sides two map directions span, and gives the same result for either
    /// argument order (West with North and North with West both give UpLeft). The same direction
    /// twice, or any Neutral input, gives Undetermined.
    /// </summary>
    public static DualDirection DirectionsToDualDirection(MapDirection direction1, MapDirection direction2)
    {
        DualDirection dualDirection = DualDirection.Undetermined;

        switch (direction1)
        {
            case MapDirection.West:
                switch(direction2)
                {
                    case MapDirection.East: dualDirection = DualDirection.Horizontal; break;
                    case MapDirection.North: dualDirection = DualDirection.UpLeft; break;
                    case MapDirection.South: dualDirection = DualDirection.DownLeft; break;
                }
            break;
            case MapDirection.North:
                switch (direction2)
                {
                    case MapDirection.East: dualDirection = DualDirection.UpRight; break;
                    case MapDirection.West: dualDirection = DualDirection.UpLeft; break;
                    case MapDirection.South: dualDirection = DualDirection.Vertical; break;
                }
            break;
            case MapDirection.South:
                switch (direction2)
                {
                    case MapDirection.East: dualDirection = DualDirection.DownRight; break;
                    case MapDirection.West: dualDirection = DualDirection.DownLeft; break;
                    case MapDirection.North: dualDirection = DualDirection.Vertical; break;
                }
            break;
            case MapDirection.East:
                switch (direction2)
                {
                    case MapDirection.West: dualDirection = DualDirection.Horizontal; break;
                    case MapDirection.North: dualDirection = DualDirection.UpRight; break;
                    case MapDirection.South: dualDirection = DualDirection.DownRight; break;
                }
            break;
        }

        return dualDirection;
    }

    /// <summary>
    /// Moves the given number of eighth-turns around ClockwiseDirections; negative turns go
    /// counter-clockwise. The remainder plus the add-back wrap both ways: Up with -1 gives index
    /// -1, which stays -1 after the remainder and becomes 7 after adding 8, so the result is
    /// UpBack.
    /// </summary>
    public static Direction TurnDirection(Direction direction, int turns)
    {
        int curIndex = ClockwiseDirections.IndexOf(direction) + turns;

        curIndex = curIndex % ClockwiseDirections.Count;
        if (curIndex < 0)
            curIndex += ClockwiseDirections.Count;

        return ClockwiseDirections[curIndex];
    }

    /// <summary>
    /// Half a turn (four eighths), so UpForward becomes DownBack.
    /// </summary>
    public static Direction Reverse(Direction direction)
    {
        return TurnDirection(direction, 4);
    }

    /// <summary>
    /// Neutral and values not listed map to Neutral.
    /// </summary>
    public static MapDirection Reverse(MapDirection direction)
    {
        MapDirection reverseDirection = MapDirection.Neutral;
        switch (direction)
        {
            case MapDirection.East: reverseDirection = MapDirection.West; break;
            case MapDirection.West: reverseDirection = MapDirection.East; break;
            case MapDirection.North: reverseDirection = MapDirection.South; break;
            case MapDirection.South: reverseDirection = MapDirection.North; break;
        }
        return reverseDirection;
    }

    /// <summary>
    /// Only the four cardinal Directions can match; diagonals and Neutral always return false. Back
    /// is matched against the left-hand dual directions and Forward against the right-hand ones.
    /// </summary>
    public static bool DualDirectionIncludesDirection(DualDirection dualDirection, Direction direction)
    {
        bool included = false;
        switch(direction)
        {
            case Direction.Back:
                if ((dualDirection == DualDirection.Horizontal) ||
                    (dualDirection == DualDirection.DownLeft) ||
                    (dualDirection == DualDirection.UpLeft))
                    included = true;
                break;
            case Direction.Forward:
                if ((dualDirection == DualDirection.Horizontal) ||
                    (dualDirection == DualDirection.DownRight) ||
                    (dualDirection == DualDirection.UpRight))
                    included = true;
                break;
            case Direction.Up:
                if ((dualDirection == DualDirection.Vertical) ||
                    (dualDirection == DualDirection.UpLeft) ||
                    (dualDirection == DualDirection.UpRight))
                    included = true;
                break;
            case Direction.Down:
                if ((dualDirection == DualDirection.Vertical) ||
                    (dualDirection == DualDirection.DownLeft) ||
                    (dualDirection == DualDirection.DownRight))
                    included = true;
                break;
        }
        return included;
    }

    public static void SetFacingRight(this Transform transform, bool facingRight)
    {
        // Flips only when the sign of the local x scale disagrees with the wanted facing, and the
        // flip is done by FlipIfNeeded. An x scale of exactly zero triggers no flip.
        bool needsFlip = (facingRight && transform.localScale.x < 0.0f) ||
            (!facingRight && transform.localScale.x > 0.0f);

        transform.localScale = transform.localScale.FlipIfNeeded(needsFlip);
    }

    public static void AlignFacing(Transform element, Transform guide)
    {
        // Uses the guide's world (lossy) scale, so flips on its parents count. An x of zero or
        // more means facing right.
        bool right = (guide.transform.lossyScale.x >= 0.0f);
        SetFacingRight(element, right);
    }

    /// <summary>
    /// Weight on vertical distance, so a vertical gap counts as 1.5 times as far as the same
    /// horizontal gap.
    /// </summary>
    const float YDistanceFactor = 1.5f;

    /// <summary>
    /// Close and Mid are chosen by weighted distance against the range constants. Beyond far range
    /// the result is Far if horizontal dominates, else Above or Below by the sign of y. For
    /// example, (0, 4) weights to (0, 6); if 6 is past FarRangeDistance, y dominates and is
    /// positive, so the result is Above.
    /// </summary>
    public static RelativePositionEnum GetRelativePosition(Vector2 distance)
    {
        RelativePositionEnum position = RelativePositionEnum.Close;

        Vector2 distanceAbs = new Vector2(Mathf.Abs(distance.x), Mathf.Abs(distance.y) * YDistanceFactor);

        float magnitude = distanceAbs.magnitude;
        if (magnitude < SpaceConstants.CloseRangeDistance)
            position = RelativePositionEnum.Close;
        else if (magnitude < SpaceConstants.FarRangeDistance)
            position = RelativePositionEnum.Mid;
        else if (distanceAbs.x > distanceAbs.y)
            position = RelativePositionEnum.Far;
        else if (distance.y > 0.0f)
            position = RelativePositionEnum.Above;
        else
            position = RelativePositionEnum.Below;

        return position;
    }

    /// <summary>
    /// Stretches a shorter vector to length min and keeps its direction; longer vectors come back
    /// unchanged. A zero vector normalizes to zero in Unity, so it stays zero.
    /// </summary>
    public static Vector2 ClampMinMagnitude(Vector2 vector, float min)
    {
        if (vector.magnitude < min)
            vector = vector.normalized * min;
        return vector;
    }

    // Side: true = right, false = left.
    public static bool InitializeSide(this SideEnum side, SideProgressionEnum progression)
    {
        // Random makes a coin flip. Alternating then inverts the chosen start, so Left with
        // Alternating returns true.
        bool right = false;

        switch (side)
        {
            case SideEnum.Left: right = false; break;
            case SideEnum.Right: right = true; break;
            case SideEnum.Random: right = RandomUtils.Bool(); break;
        }

        if (progression == SideProgressionEnum.Alternating)
            right = !right;

        return right;
    }

    // Side: true = right, false = left.
    public static bool SelectNextSide(this bool isCurrentlyRight, SideProgressionEnum progression, Transform transform = null)
    {
        // Closest returns right when the transform's x is greater than the main camera's x, so
        // exactly equal gives left. With no transform it logs an error and returns false.
        bool right = false;

        switch (progression)
        {
            case SideProgressionEnum.Alternating: right = !isCurrentlyRight; break;
            case SideProgressionEnum.Random: right = RandomUtils.Bool(); break;
            case SideProgressionEnum.Fixed: right = isCurrentlyRight; break;
            case SideProgressionEnum.Closest:
                if (transform != null)
                    right = transform.position.x > Managers.Camera.mainCamera.transform.position.x;
                else
                    Log.Err("No transform provided when trying to choose the closest screen edge.");
                break;
        }

        return right;
    }

    /// <summary>
    /// Turns angle toward targetAngle by at most maxTurn the shorter way and returns a value in [0,
    /// 360). For example, angle 350 and target 20 give dif -330, normalized to 30, which is at most
    /// 180, so with maxTurn 10 the angle reaches 360 and wraps to 0. Angle 20 and target 350 give
    /// dif 330, so the angle turns back by min(10, 30) to 10.
    /// </summary>
    public static float TurnAngleTowards(float angle, float targetAngle, float maxTurn)
    {
        float dif = targetAngle - angle;
        dif = DirectionUtils.NormalizeAngle(dif);
        // After normalizing, dif is in [0, 360), so this only tests whether the target is more
        // than 5 degrees away either way; closer targets are left as they are.
        if (Mathf.Abs(dif) >= 5.0f && Mathf.Abs(dif) <= 355.0f)
        {
            if (dif <= 180.0f)
                angle += Mathf.Min(maxTurn, dif);
            else
                angle -= Mathf.Min(maxTurn, 360.0f - dif);
        }

        angle = DirectionUtils.NormalizeAngle(angle);

        return angle;
    }

    /// <summary>
    /// Round trip through a unit vector, so angles snap by VectorToEnum's thresholds. For example,
    /// 80 degrees gives about (0.98, 0.17); the vertical part is dropped, so the result is Forward
    /// when facing right.
    /// </summary>
    public static Direction AngleToEnum(int angle, bool facingRight)
    {
        return VectorToEnum(AngleToUnaryVector(angle), facingRight);
    }
}
