/*
 * Orientable that swaps in the sprite of the closest configured angle. It uses a UI Image if one
 * is present and the sprite renderer otherwise. Facing is set through an attached PoolObject or,
 * failing that, on the transform.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrientedSprite : BaseOrientable {
    [ArrayElementTitleAttribute("angle")]
    public AngleSprite[] angleSprites = new AngleSprite[] { new AngleSprite(0), new AngleSprite(45), new AngleSprite(90), new AngleSprite(135), new AngleSprite(180) };

    PoolObject _poolObject;
    Image _image;

    //Cache
    protected override void Initialize() {
        base.Initialize();
        _poolObject = GetComponent<PoolObject>(false);
        _image = GetComponent<Image>(false);
    }

    //Logic
    public override void SetOrientation(int angle, bool facingRight) {
        if(_image != null) {
            _image.sprite = GetClosestAngle(angle);
        } else {
            _renderer.sprite = GetClosestAngle(angle);
        }
        SetFacingRight(facingRight);
    }

    /// <summary>
    /// Linear search for the smallest absolute difference; earlier entries win ties, and an empty
    /// array yields a null sprite. Example: 100 picks 90 from the defaults.
    /// </summary>
    Sprite GetClosestAngle(int angle) {
        Sprite sprite = null;
        int minDistance = int.MaxValue;
        for(int i = 0; i < angleSprites.Length; i++) {
            int distance = Mathf.Abs(angle - angleSprites[i].angle);
            if(distance < minDistance) {
                minDistance = distance;
                sprite = angleSprites[i].sprite;
            }
        }
        return sprite;
    }

    /// <summary>
    /// An attached PoolObject handles facing when present; otherwise the transform is flipped
    /// directly.
    /// </summary>
    void SetFacingRight(bool facingRight) {
        if(_poolObject != null) {
            _poolObject.SetFacingRight(facingRight, false);
        } else {
            transform.SetFacingRight(facingRight);
        }
    }

    /// <summary>
    /// Serializable so the angle and sprite pairs can be edited in the inspector; the constructor
    /// fills in only the angle.
    /// </summary>
    [System.Serializable]
    public class AngleSprite {
        public int angle;
        public Sprite sprite;

        public AngleSprite(int angle) {
            this.angle = angle;
        }
    }
}
