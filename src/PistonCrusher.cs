/*
 * Runs slider-joint motors through a timed cycle: wait startDelay seconds, then alternate between
 * IDLE for idleTime and CRUSHING for crushTime. Each state change negates every motor's speed, so
 * the first switch to IDLE already reverses the inspector value; a motor set to 3 runs at -3 while
 * idle and at 3 while crushing.
 */
using UnityEngine;

public class PistonCrusher : MonoBehaviour {
    public enum PistonCrusherState {
        DELAY, IDLE, CRUSHING
    };
    public float idleTime = 2f;
    public float crushTime = 2f;
    public float startDelay = 0f;

    private PistonCrusherState state;
    private float stateTime;

    public SliderJoint2D[] motors;

	void Start () {
        stateTime = 0f;
        state = PistonCrusherState.DELAY;
    }

    void Idle() {
        stateTime = 0;
        state = PistonCrusherState.IDLE;
        ToggleEngines();
    }

    void ToggleEngines() {
        if(motors == null) {
            return;
        }

        // JointMotor2D is a struct, so it is copied, changed and assigned back.
        foreach(SliderJoint2D motor in motors) {
            JointMotor2D m = motor.motor;
            m.motorSpeed = -motor.motor.motorSpeed;
            motor.motor = m;
        }
    }

    void Crush() {
        stateTime = 0;
        state = PistonCrusherState.CRUSHING;
        ToggleEngines();
    }

    void FixedUpdate () {
        stateTime += Time.deltaTime;

        if(state == PistonCrusherState.DELAY) {
            if(stateTime > startDelay) {
                Idle();
            }
        }else if(state == PistonCrusherState.IDLE) {
            if(stateTime > idleTime) {
                Crush();
            }
        }else if(state == PistonCrusherState.CRUSHING) {
            if(stateTime > crushTime) {
                Idle();
            }
        }
    }
}
