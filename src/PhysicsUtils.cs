/*
 * Per-fixed-step motion math for 2D movement, with rates scaled by Time.fixedDeltaTime so calls
 * assume the physics step. Accelerate and Brake act on one signed speed; the HomeIn overloads
 * steer a Rigidbody2D toward a point by adding one step of acceleration per call, with
 * GetAccelDirection and ShouldBrake deciding whether to push toward or away from the target.
 * AdjustVelocity and GetFrictionDeceleration cover velocity overrides and ground friction.
 */
using System;
using System.Linq;
using UnityEngine;

public static class PhysicsUtils
{
	/// <summary>
	/// Works in a mirrored frame where the current direction is positive, so one set of rules
	/// covers both signs. With dt 0.02, speed -3, acceleration 10 and max 5 become speed 3 and
	/// acceleration -10, giving 2.8 and then -2.8, so pushing against the motion slows it;
	/// deceleration is not stopped at zero and can reverse direction.
	/// </summary>
	public static float Accelerate(float currentSpeed, float acceleration, float maxSpeed, float speedFactor, float maxSpeedBraking = 0f)
	{
		acceleration *= speedFactor;
		maxSpeed *= speedFactor;
		bool isMovingLeft = false;
		// A body at rest with negative acceleration is treated as moving left, so it gains speed
		// leftward.
		if (currentSpeed < 0 || (currentSpeed == 0 && acceleration < 0))
		{
			currentSpeed = -currentSpeed;
			acceleration = -acceleration;
			isMovingLeft = true;
		}
		float finalSpeed = currentSpeed;
		if (acceleration < 0 || currentSpeed < maxSpeed)
		{
			finalSpeed += Time.fixedDeltaTime * acceleration;
			finalSpeed = Mathf.Min(finalSpeed, maxSpeed);
		}
		else if (currentSpeed > maxSpeed && maxSpeedBraking > 0)
		{
			// Above the cap with braking set, slows toward maxSpeed at maxSpeedBraking per second
			// without dropping below it; with no braking the excess speed is kept.
			finalSpeed -= Time.fixedDeltaTime * maxSpeedBraking;
			finalSpeed = Mathf.Max(finalSpeed, maxSpeed);
		}
		
		if (isMovingLeft)
		{
			finalSpeed = -finalSpeed;
		}
		return finalSpeed;
	}

	/// <summary>
	/// Reduces the magnitude by |braking| per second, keeping the sign and stopping at zero: speed
	/// -1, braking 10, dt 0.02 gives -0.8.
	/// </summary>
	public static float Brake(float speed, float braking)
	{
		float newSpeed = Mathf.Abs(speed) - Mathf.Abs(braking) * Time.fixedDeltaTime;
		if (newSpeed <= 0)
		{
			newSpeed = 0;
		}
		else
		{
			newSpeed *= Mathf.Sign(speed);
		}

		return newSpeed;
	}

	/// <summary>
	/// Each axis brakes on its own, so the direction can change once one axis reaches zero first.
	/// </summary>
	public static Vector2 Brake(Vector2 velocity, Vector2 braking)
	{
		return new Vector2(Brake(velocity.x, braking.x), Brake(velocity.y, braking.y));
	}

	/// <summary>
	/// Rotates the velocity heading toward the target through DirectionUtils.TurnAngleTowards with
	/// maxTurn, keeping the speed unchanged.
	/// </summary>
	public static void AngularHomeIn(IBounded pursuer, Rigidbody2D pursuerBody, IBounded target, float maxTurn)
	{
		float speed = pursuerBody.velocity.magnitude;
		float angle = pursuerBody.velocity.VectorToAngle360();
		float homeInAngle = (target.GetCenter() - pursuer.GetCenter()).VectorToAngle360();
		angle = DirectionUtils.TurnAngleTowards(angle, homeInAngle, maxTurn);
		pursuerBody.velocity = DirectionUtils.AngleToUnaryVector(angle) * speed;
	}

	public static void HomeIn(IBounded pursuer, Rigidbody2D pursuerBody, IBounded target, float acceleration, float maxSpeed, bool preventOvershot = false)
	{
		// A float acceleration applies equally on both axes.
		HomeIn(pursuer, pursuerBody, target.GetCenter(), Vector2.one * acceleration, maxSpeed, preventOvershot);
	}

	public static void HomeIn(IBounded pursuer, Rigidbody2D pursuerBody, Vector2 targetPosition, float acceleration, float maxSpeed, bool preventOvershot = false)
	{
		HomeIn(pursuer, pursuerBody, targetPosition, Vector2.one * acceleration, maxSpeed, preventOvershot);
	}

	/// <summary>
	/// Snaps to rest once within 0.5 units and slower than one step of acceleration, otherwise adds
	/// one step of homing acceleration and clamps the speed to maxSpeed.
	/// </summary>
	public static void HomeIn(IBounded pursuer, Rigidbody2D pursuerBody, Vector2 targetPosition, Vector2 acceleration, float maxSpeed, bool preventOvershot)
	{
		Vector2 distance = targetPosition - pursuer.GetCenter();
		if (TargetReached(distance, pursuerBody.velocity, acceleration))
		{
			pursuerBody.velocity = Vector2.zero;
			return;
		}
		pursuerBody.velocity += GetHomingAcceleration(distance, pursuerBody.velocity, acceleration, preventOvershot);
		if (pursuerBody.velocity.magnitude > maxSpeed)
		{
			pursuerBody.velocity = Vector2.ClampMagnitude(pursuerBody.velocity, maxSpeed);
		}
	}

	public static Vector2 GetHomingAcceleration(Vector2 distance, Vector2 velocity, Vector2 acceleration, bool preventOvershot)
	{
		return acceleration * Time.fixedDeltaTime * GetAccelDirection(distance, velocity, acceleration, preventOvershot);
	}

	public static bool TargetReached(Vector2 distance, Vector2 velocity, Vector2 acceleration)
	{
		bool close = distance.magnitude < 0.5f;
		bool slow = velocity.magnitude < acceleration.magnitude * Time.fixedDeltaTime;
		return close && slow;
	}

	private static Vector2 GetAccelDirection(Vector2 distance, Vector2 velocity, Vector2 acceleration, bool preventOvershot)
	{
		Vector2 distanceDir = distance.normalized;
		Vector2 velocityDir = velocity.normalized;
		Vector2 directionA = distanceDir;
		if (ShouldBrake(distance, velocity, acceleration, preventOvershot))
		{
			directionA *= -1f;
		}
		// Steering term from the current heading toward the target that cancels sideways motion:
		// heading (0,1) and target direction (1,0) give (1,-1), and adding (1,0) gives (2,-1)
		// before Cap with bounds -1 and 1.
		Vector2 directionB = distanceDir - velocityDir;
		return (directionA + directionB).Cap(-Vector2.one, Vector2.one);
	}

	private static bool ShouldBrake(Vector2 distance, Vector2 velocity, Vector2 brake, bool preventOvershot)
	{
		bool shouldBrake = false;
		if (preventOvershot)
		{
			// Vector2.Angle returns 0 to 180, so this branch holds for velocity at right angles to
			// or away from the target, where no braking is applied.
			float angle = Vector2.Angle(distance, velocity);
			if (angle >= 90 && angle <= 270)
			{
				shouldBrake = false;
			}
			else
			{
				// Speed squared over the brake magnitude: speed 4 with magnitude 8 gives 2 units,
				// and within that distance the push is reversed.
				float brakingDistance = Mathf.Pow(velocity.magnitude, 2f) / brake.magnitude;
				shouldBrake = distance.magnitude <= brakingDistance;
			}
		}
		return shouldBrake;
	}

	/// <summary>
	/// Directional and Ongoing variants act like their plain Replace forms here; values not listed
	/// keep the velocity.
	/// </summary>
	public static Vector2 AdjustVelocity(VelocityAdjustmentEnum behaviour, Vector2 velocity, Vector2 adjustment)
	{
		Vector2 adjusted = velocity;

		switch (behaviour)
		{
			case VelocityAdjustmentEnum.None: adjusted = velocity; break;

			case VelocityAdjustmentEnum.Replace:
			case VelocityAdjustmentEnum.Replace_Directional:
			case VelocityAdjustmentEnum.Replace_Ongoing: adjusted = adjustment; break;

			case VelocityAdjustmentEnum.Replace_X:
			case VelocityAdjustmentEnum.Replace_Ongoing_X: adjusted.x = adjustment.x; break;

			case VelocityAdjustmentEnum.Replace_Y:
			case VelocityAdjustmentEnum.Replace_Ongoing_Y: adjusted.y = adjustment.y; break;

			case VelocityAdjustmentEnum.Add: adjusted = velocity + adjustment; break;
		}
		return adjusted;
	}

	/// <summary>
	/// Friction scaled by a speed-dependent damping factor for one fixed step, capped at speed so
	/// the deceleration never exceeds the current speed.
	/// </summary>
	public static float GetFrictionDeceleration(float speed, float groundFriction)
	{
		float dampedFriction = groundFriction * PhysicsConstants.SpeedFrictionDamping.Convert(speed);
		return Mathf.Min(Time.fixedDeltaTime * dampedFriction, speed);
	}
}
