// Stand-in for the ootii camera rig: a controller with one "Follow" yaw/pitch motor turning toward the target it is given.
using UnityEngine;

namespace com.ootii.Cameras
{
    public class CameraMotor
    {
        public string Name;
        public float Distance = 3f;
    }

    public class YawPitchMotor : CameraMotor
    {
        public float LocalYaw;
        public float LocalPitch;
        public bool HasTarget;
        public float TargetYaw;
        public float TargetPitch;
        public float TargetSpeed;
        public bool AutoClearTarget;

        public void ClearTargetYawPitch()
        {
            HasTarget = false;
        }
    }

    public class CameraController : MonoBehaviour
    {
        public Vector3 AnchorOffset;
        public List<CameraMotor> Motors = new List<CameraMotor> { new YawPitchMotor { Name = "Follow" } };

        public T GetMotor<T>(string name) where T : CameraMotor
        {
            foreach (CameraMotor motor in Motors)
            {
                if (motor.Name == name && motor is T)
                    return (T)motor;
            }
            return null;
        }

        // Sets the yaw and pitch the follow motor turns to, at speed degrees per second.
        public void SetTargetYawPitch(float yaw, float pitch, float speed, bool autoClearTarget)
        {
            YawPitchMotor motor = GetMotor<YawPitchMotor>("Follow");
            motor.TargetYaw = yaw;
            motor.TargetPitch = pitch;
            motor.TargetSpeed = speed;
            motor.AutoClearTarget = autoClearTarget;
            motor.HasTarget = true;
        }

        void Update()
        {
            YawPitchMotor motor = GetMotor<YawPitchMotor>("Follow");
            if (motor == null || !motor.HasTarget)
                return;
            float step = motor.TargetSpeed * Time.deltaTime;
            motor.LocalYaw = Mathf.MoveTowardsAngle(motor.LocalYaw, motor.TargetYaw, step);
            motor.LocalPitch = Mathf.MoveTowardsAngle(motor.LocalPitch, motor.TargetPitch, step);
            if (motor.AutoClearTarget && motor.LocalYaw == motor.TargetYaw && motor.LocalPitch == motor.TargetPitch)
                motor.HasTarget = false;
        }
    }
}
