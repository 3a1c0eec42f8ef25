/*
 * Records where an attached bullet sits on its host and which way it points, and rescales that
 * placement when the host's bounds or facing change. The first attach fills the parameters through
 * Initialize(); later, SetInputParams() reads fresh host inputs, SameInput() detects a change, and
 * Recalculate() derives a new offset and orientation from the original snapshot.
 */
using UnityEngine;

public class AttachParameters
{
    /// <summary>
    /// Ground attachments aiming below this angle are clamped to it.
    /// </summary>
    private const float MinGroundAttachAngle = 110f;

    public Vector2 attachedSize;
    public Vector2 attachedExcentricity;
    public bool facingRight;
    public Vector2 offset;
    public Vector2 orientation;

    public void Initialize(IAttachable attachable, AttachableBullet bullet, Vector2 velocity)
    {
        SetInputParams(attachable);
        offset = attachable.GetAttachedOffset(bullet);
        orientation = GetAttachOrientation(attachable, bullet, velocity);
    }

    public void SetInputParams(IAttachable attachable)
    {
        Bounds bounds = attachable.GetBounds();
        attachedSize = bounds.size;
        // Offset of the bounds center from the attachable's own center, so off-center hosts shift
        // the attach offset.
        attachedExcentricity = (Vector2)bounds.center - attachable.GetCenter();
        facingRight = attachable.IsFacingRight();
    }

    public bool SameInput(AttachParameters other)
    {
        // Only the host-derived inputs are compared; offset and orientation are outputs.
        return (attachedSize == other.attachedSize && attachedExcentricity == other.attachedExcentricity && facingRight == other.facingRight);
    }

    public void CopyFrom(AttachParameters other)
    {
        attachedSize           = other.attachedSize;
        attachedExcentricity   = other.attachedExcentricity;
        facingRight            = other.facingRight;
        offset                 = other.offset;
        orientation            = other.orientation;
    }

    public void Recalculate(AttachParameters originalParams)
    {
        bool flip = (facingRight != originalParams.facingRight);

        offset = originalParams.offset.FlipIfNeeded(flip);
        // Scales per axis by the size ratio: original size (2, 4) with offset (1, 2), then a new
        // size of (4, 4), gives (2, 2).
        offset.x *= attachedSize.x / originalParams.attachedSize.x;
        offset.y *= attachedSize.y / originalParams.attachedSize.y;
        offset += attachedExcentricity - originalParams.attachedExcentricity;

        orientation = originalParams.orientation.FlipIfNeeded(flip);
    }

    private Vector2 GetAttachOrientation(IAttachable attachable, AttachableBullet bullet, Vector2 velocity)
    {
        Vector2 attachOrientation = velocity.normalized;

        if (attachable is IEntity)
        {
            // For entities, the bullets point slightly away from the contact point.
            Vector2 contactNormal = attachable.GetCenter() - bullet.GetCenter();
            // The sum of two unit vectors is left unnormalized.
            attachOrientation += contactNormal.normalized;
        }
        else if (DirectionUtils.VectorToAngle180(attachOrientation) < MinGroundAttachAngle)
        {
            attachOrientation = DirectionUtils.AngleToUnaryVector(MinGroundAttachAngle)
                .FlipIfNeeded(attachOrientation.x < 0);
        }

        return attachOrientation;
    }
}
