/*
 * Sprite and renderer helpers. They round positions to a 0.1 grid, add and remove renderer
 * materials, blink an IVisible for a set time, and compute sprite vertex bounds. They also resize
 * a bordered sprite in whole repeats of its middle part and pick a sprite or palette for a player
 * slot, falling back to slot 0.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SpriteUtils {

    /// <summary> 暗示位置被限幅到最接近的0.1的倍数。保持Z不变。 </summary>
    public static void ClampPosition(this MonoBehaviour behaviour) { ClampPosition(behaviour.gameObject); }
    public static void ClampPosition(this GameObject obj) {
        obj.SetPosition(ClampPosition(obj.GetPosition()));
    }
    public static Vector3 ClampPosition(Vector3 position) {
        return new Vector3(Clamp(position.x), Clamp(position.y), position.z);
    }
    /// <summary> 向量限幅到最接近的0.1的倍数。 </summary>
    public static Vector2 Clamp(Vector2 vector) {
        return new Vector2(Clamp(vector.x), Clamp(vector.y));
    }
    /// <summary>
    /// This is also an extension on float, so value.Clamp() works; the rounding itself is done by
    /// RoundToStep with a step of 0.1.
    /// </summary>
    public static float Clamp(this float value) {
        return value.RoundToStep(0.1f);
    }

    /// <summary> 添加材质到渲染器中。 </summary>
    /// <returns> 渲染器的材质 </returns>
    public static Material AddMaterial(SpriteRenderer renderer, Material materialPrefab) {
        // The array is edited as a list and assigned back, because changes reach the renderer only
        // through that assignment. The last entry is then read back from the renderer, so the
        // caller gets what the renderer holds rather than the reference that was passed in.
        var materials = renderer.materials.ToList();
        materials.Add(materialPrefab);
        renderer.materials = materials.ToArray();
        return renderer.materials[renderer.materials.Length - 1];
    }
    public static void RemoveMaterial(SpriteRenderer renderer, Material material) {
        var materials = renderer.materials.ToList();
        bool found = false;
        // Materials are matched by name rather than by reference. The loop stops after the first
        // match, and when nothing matches, the list is assigned back unchanged.
        for(int i=0; i<materials.Count && !found; i++) {
            if(materials[i].name.Equals(material.name)) {
                materials.RemoveAt(i);
                found = true;
            }
        }
        renderer.materials = materials.ToArray();
    }

    public static IEnumerator BlinkCoroutine(IVisible visible, float time = 1f, TimeUtils.BoolDelegate shouldInterrupt = null) {
        //确保在无敌时间中止的情况下可见性始终不变
        //此方法保证visible元素以visible状态结束运行（除非在运行过程中被更改）

        float blinkUntil = Time.time + time;
        // This starts true, so the first toggle hides the element, and each shown or hidden phase
        // lasts two end-of-frame waits.
        bool isVisible = true;

        while(Time.time < blinkUntil) {
            if(!TimeUtils.IsTimeStopped()) {
                isVisible = !isVisible;
                visible.SetVisible(isVisible);
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            }
            //如果时间暂停，确保待会儿还继续执行
            else {
                visible.SetVisible(true);
                yield return new WaitForSeconds(0.001f);
            }
            // The interrupt check runs after every step, so an interrupt takes effect within one
            // toggle. The SetVisible(true) after the loop covers both a break and a timeout.
            if(shouldInterrupt != null && shouldInterrupt.Invoke()) { break; }
        }
        visible.SetVisible(true);
    }

    public static Bounds GetSpriteBounds(this Sprite sprite) {
        var vertices = sprite.vertices;
        // This starts a zero-size box at the first vertex and grows it to cover the rest, giving
        // local-space bounds; it expects at least one vertex.
        var bounds = new Bounds(vertices[0], Vector2.zero);
        for(int i = 1; i < vertices.Length; i++) {
            bounds.Encapsulate(vertices[i]);
        }
        return bounds;
    }

    /// <summary>
    /// 通过将边框边缘作为角件重新调整背景大小
    /// </summary>
    public static void ResizeSprite(SpriteRenderer renderer, Vector2 size) {
        // Only the x and y parts of the border (left and bottom) are taken and doubled, which
        // gives the total border per axis in units. For example, for a 2 by 2 unit sprite with 0.5
        // units of total border per axis, the middle part is 1.5. A requested size of (5, 3) gives
        // whole repeats of 3 and 2, so the result is (0.5 + 4.5, 0.5 + 3) = (5, 3.5). A request
        // smaller than one middle part truncates to 0 repeats, leaving only the border.
        Vector2 border = renderer.sprite.border * 2f / SpaceConstants.PixelsPerUnit;
        Vector2 spriteSize = renderer.sprite.bounds.size;
        Vector2 cornerSize = spriteSize-border;
        size.x = size.x / cornerSize.x;
        size.y = size.y / cornerSize.y;
        renderer.size = border + new Vector2(((int)size.x)*cornerSize.x, ((int)size.y)*cornerSize.y);
    }

    public static Sprite GetPlayerSlotSprite(Sprite[] sprites, int playerSlot) {
        Sprite result;
        // A slot past the end of the array falls back to index 0 and logs the slot as a 1-based
        // number.
        if(playerSlot >= sprites.Length) {
            result = sprites[0];
            Log.Err("No sprite for player slot " + (playerSlot+1) + "; using player 1 sprite instead (" + result.name + ").");
        }
        else { result = sprites[playerSlot]; }
        return result;
    }
    /// <summary>
    /// This works the same way as GetPlayerSlotSprite but is an extension on the palette array, and
    /// its log does not name the fallback.
    /// </summary>
    public static Material GetPlayerSlotPalette(this Material[] palettes, int playerSlot) {
        Material result;
        if(playerSlot >= palettes.Length) {
            result = palettes[0];
            Log.Err("No palette for player slot " + (playerSlot + 1));
        }
        else { result = palettes[playerSlot]; }
        return result;
    }
}
