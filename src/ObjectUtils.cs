/*
 * Extension helpers for Unity objects: null checks that also catch destroyed objects, activity
 * checks, combined collider bounds, parent-relative positioning, sorting and rescaling. IsActive
 * builds on IsNull, and the Component and IComponent null checks also require the owning
 * GameObject to be alive.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public static class ObjectUtils
{
	/// <summary>
	/// Unity overrides == and Equals for its objects, so a destroyed object reads as null here even
	/// while the C# reference is still set.
	/// </summary>
	public static bool IsNull(this GameObject obj)
	{
		return obj == null || obj.Equals(null);
	}

	public static bool IsNull(this UnityEngine.Object obj)
	{
		return obj == null || obj.Equals(null);
	}

	public static bool IsNull(this Component obj)
	{
		return obj == null || obj.Equals(null) || IsNull(obj.gameObject);
	}

	/// <summary>
	/// On an interface == is a plain reference check; Equals(null) reaches Unity's override when
	/// the implementer is a Unity object.
	/// </summary>
	public static bool IsNull(this IComponent obj)
	{
		return obj == null || obj.Equals(null) || IsNull(obj.GetGameObject());
	}

	/// <summary>
	/// Lets types that are both Component and IComponent resolve to one overload without ambiguity.
	/// </summary>
	public static bool IsNull<T>(this T obj) where T : Component, IComponent
	{
		return IsNull((Component)obj);
	}

	public static bool IsActive(this GameObject obj)
	{
		return !IsNull(obj) && obj.activeInHierarchy;
	}

	public static bool IsActive(this Component obj)
	{
		return !IsNull(obj) && obj.gameObject.activeInHierarchy;
	}

	public static bool IsActive(this IComponent obj)
	{
		return !IsNull(obj) && obj.GetGameObject().activeInHierarchy;
	}

	public static bool IsActive<T>(this T obj) where T : Component, IComponent
	{
		return IsActive((Component)obj);
	}

	/// <summary>
	/// An empty array gives a default Bounds at the origin with zero size; seeding from the first
	/// collider rather than that default keeps the origin out of the union.
	/// </summary>
	public static Bounds CalculateTotalGlobalBounds(Collider2D[] colliders)
	{
		Bounds bounds = new Bounds();
		if (colliders.Length > 0)
		{
			bounds = colliders[0].GetGlobalBounds();
		}
		for (int i = 1; i < colliders.Length; i++)
		{
			bounds.Encapsulate(colliders[i].GetGlobalBounds());
		}
		return bounds;
	}

	/// <summary>
	/// Aligns the child's centre with the parent's centre plus offset on the axes moveParams
	/// selects. Offset x and y take the signs of the parent's lossy scale, so a parent mirrored on
	/// x mirrors the offset too. Z is set after the position, from the parent's Z plus offset.z.
	/// </summary>
	public static void MoveChild(this SafeBehaviour child, SafeBehaviour parent, MoveParams moveParams = null)
	{
		moveParams = moveParams ?? MoveParams.Default;
		Vector2 childPosition = child.GetCenter();
		Vector2 parentPosition = parent.GetCenter();
		if (moveParams.offset != Vector3.zero)
		{
			parentPosition += (Vector2)MathUtils.FlipSigns(moveParams.offset, parent.transform.lossyScale);
		}
		if (moveParams.moveX)
		{
			childPosition.x = parentPosition.x;
		}
		if (moveParams.moveY)
		{
			childPosition.y = parentPosition.y;
		}
		child.SetPosition(childPosition);
		if (moveParams.moveZ)
		{
			float z = parent.GetZ() + moveParams.offset.z;
			child.SetZ(z);
		}
	}

	public static void SetZ(SortingGroup sortingGroup, int sortingLayerID, int sortingOrder)
	{
		sortingGroup.gameObject.SetZ(sortingLayerID, sortingOrder);
		sortingGroup.sortingLayerID = sortingLayerID;
		sortingGroup.sortingOrder = sortingOrder;
	}

	/// <summary>
	/// Multiplies local scale by newSize/oldSize per axis, keeping z: old width 2 and new width 3
	/// scale x by 1.5.
	/// </summary>
	public static void ScaleResize(this Component component, Vector2 oldSize, Vector2 newSize)
	{
		component.transform.localScale = new Vector3(component.transform.localScale.x * (newSize.x / oldSize.x),
			component.transform.localScale.y * (newSize.y / oldSize.y),
			component.transform.localScale.z);
	}

	public static void Swap<T>(ref T a, ref T b)
	{
		T temporary = a;
		a = b;
		b = temporary;
	}
}
