using UnityEngine;

/// <summary>
/// Transform shortcuts for any component.
/// </summary>
public static class ComponentExtensions
{
    /// <summary>
    /// Moves the object in x and y only; the z is its depth, which SetZ manages.
    /// </summary>
    public static void SetPosition(this Component component, Vector3 position)
    {
        component.gameObject.SetPosition(position);
    }

    public static Vector2 GetPosition(this Component component)
    {
        return component.transform.position;
    }

    /// <summary>
    /// Moves the object to the depth z (see GameObjectExtensions.SetZ).
    /// </summary>
    public static void SetZ(this Component component, float z)
    {
        component.gameObject.SetZ(z);
    }

    public static void SetGameObjectActive(this Component component, bool active)
    {
        component.gameObject.SetActive(active);
    }

    /// <summary>
    /// Uniform local scale, e.g. 2 doubles the size.
    /// </summary>
    public static void SetScale(this Component component, float scale)
    {
        component.transform.localScale = Vector3.one * scale;
    }

    public static Vector2 GetLocalPosition(this Component component)
    {
        return component.transform.localPosition;
    }

    /// <summary>
    /// Keeps the local z.
    /// </summary>
    public static void SetLocalPosition(this Component component, Vector2 localPosition)
    {
        component.transform.localPosition = new Vector3(localPosition.x, localPosition.y, component.transform.localPosition.z);
    }

    public static void SetLocalPosition(this Component component, Vector3 localPosition)
    {
        component.transform.localPosition = localPosition;
    }

    /// <summary>
    /// Back to a local scale of 1, e.g. after being parented under a scaled object.
    /// </summary>
    public static void ResetScale(this Component component)
    {
        component.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Instantiates the prefab under the parent with the copy in the given active state, whatever the
    /// prefab's own state was. By default the copy is inactive: the callers that leave the state out set
    /// the copy up, then show it (BasePlayer.Spawn, SpaceshipSceneManager.CreateCalsatiaSelectMenu).
    /// </summary>
    public static T InstantiateActive<T>(this T prefab, Transform parent = null, bool active = false) where T : Component
    {
        // The copy is made in the wanted state, so an inactive one gets no Awake or OnEnable yet.
        GameObject original = prefab.gameObject;
        bool wasActive = original.activeSelf;
        original.SetActive(active);
        T instance = Object.Instantiate(prefab, parent);
        original.SetActive(wasActive);
        return instance;
    }
}
