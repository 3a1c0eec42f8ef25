/*
 * Pooled floating label: PopOut moves it, shows the damage value in the given colour and pushes
 * its Rigidbody2D upward at speed 10.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamageNumber : PoolObject
{
	public Text text;

	private Rigidbody2D _rigidbody;

	protected override void Initialize()
	{
		base.Initialize();
		_rigidbody = GetComponent<Rigidbody2D>();
	}

	public void PopOut(int damage, Vector2 position, Color color)
	{
		SetPosition(position);
		text.text = damage.ToString();
		text.color = color;
		_rigidbody.velocity = Vector2.up * 10f;
	}
}
