/*
 * Holds a vehicle's wheels still while braking by driving every WheelJoint2D motor at zero speed,
 * and frees them by turning the motors off. ActivateBreaks and DeactivateBreaks only set the
 * state, which FixedUpdate applies to the joints each physics step. An explosion releases the
 * brakes.
 */
using UnityEngine;
using CydeVik.Log;

public class Breaks : MonoBehaviour
{
  public enum BreakState
  {
    ACTIVE,
    INACTIVE
  }

  public BreakState breakState = BreakState.INACTIVE;
  private WheelJoint2D[] wheelJoints;
  // Use this for initialization
  void Start()
  {
    wheelJoints = GetComponents<WheelJoint2D>();
  }

  // Update is called once per frame
  void Update()
  {

  }

  void FixedUpdate()
  {
    if (breakState == BreakState.ACTIVE)
    {
      for (int i = 0; i < wheelJoints.Length; ++i)
      {
        var wheel = wheelJoints[i];
        wheel.useMotor = true;
        if (wheel.motor.motorSpeed != 0)
        {
          // motor is a struct, so a new JointMotor2D with speed 0 and the old torque limit is
          // assigned back. The speed check skips joints already at zero.
          var newMotor = new JointMotor2D();
          newMotor.motorSpeed = 0;
          newMotor.maxMotorTorque = wheel.motor.maxMotorTorque;
          wheelJoints[i].motor = newMotor;
        }
      }
    } else
    {
      for (int i = 0; i < wheelJoints.Length; ++i)
      {
        var wheel = wheelJoints[i];
        wheel.useMotor = false;
      }
    }
  }

  public void ActivateBreaks()
  {
    breakState = BreakState.ACTIVE;
  }

  public void DeactivateBreaks()
  {
    breakState = BreakState.INACTIVE;
  }

  public void ApplyExplosionEffect()
  {
    DeactivateBreaks();
  }
}
