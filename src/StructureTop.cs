/*
 * A platform placed on a structure's top that fits its child colliders to the structure's collider
 * width. It sits just below the top edge and picks a platform type from the structure's
 * receiveShadows flag. It also lengthens edge sizes by a set amount for each side.
 */
using UnityEngine;

public class StructureTop : PoolObject, IPlatform
{
    private const float StandardPlatformHeight = 0.2f;
    
    [Tooltip("Default width of this top, i.e. how wide the default, non-resized prefab is.")]
    public float defaultWidth = 1f;
    [Tooltip("Vertical length to add to the structure's left edge. This helps climbing to the top of structures with non-flat tops without falling.")]
    public float leftEdgeExtension;
    [Tooltip("Vertical length to add to the structure's right edge. This helps climbing to the top of structures with non-flat tops without falling.")]
    public float rightEdgeExtension;
    [Tooltip("Colliders that are horizontally resized to match the structure's size.")]
    public Collider2D[] resizeColliders;
    [Tooltip("Colliders that are moved to reside on the structure's left edge.")]
    public Collider2D[] moveLeftColliders;
    [Tooltip("Colliders that are moved to reside on the structure's right edge.")]
    public Collider2D[] moveRightColliders;

    private PlatformType platformType;

    public void Initialize(BaseStructure structure, Collider2D structureCollider) {
        platformType = structure.receiveShadows ? PlatformType.StructureTop_ReceiveShadows : PlatformType.StructureTop_Standard;
        // Resize colliders to match the structure.
        Vector2 structureSize = structureCollider.GetSize();
        // Changes are added to the current sizes and offsets, so they assume the prefab's
        // default-width layout. Example: width 3 with defaultWidth 1 gives widthDiff 2, so resized
        // colliders grow by 2 and edge colliders move out by 1 on each side.
        float widthDiff = structureSize.x - defaultWidth;
        for (int i = 0; i < resizeColliders.Length; i++) {
            resizeColliders[i].SetSize(resizeColliders[i].GetSize() + Vector2.right * widthDiff);
        }
        
        // Move certain colliders inward from the edges.
        MoveColliders(moveLeftColliders, Vector2.left * widthDiff / 2);
        MoveColliders(moveRightColliders, Vector2.right * widthDiff / 2);

        // Position the top at the center of the structure's top "edge".
        transform.localPosition = structureCollider.offset + Vector2.up * (structureSize.y / 2 - StandardPlatformHeight);
    }

    private void MoveColliders(Collider2D[] colliders, Vector2 offset) {
        for (int i = 0; i < colliders.Length; i++) {
            colliders[i].offset += offset;
        }
    }

    public PlatformType GetPlatformType() {
        return platformType;
    }

    public Vector2 AdjustEdgeSize(Vector2 size, bool right) {
        // Only the height changes, by the extension for the requested side; the width is returned
        // unchanged.
        size.y += right ? rightEdgeExtension : leftEdgeExtension;
        return size;
    }
}
