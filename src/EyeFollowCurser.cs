/*
 * The main menu's eyeball (under "EyeSphere"). MainMenuGUI sets RecordAnimationOpen as the eye
 * opens and RecordAnimationClose as it closes, which play this object's open or close animation
 * when it has an Animation. Once the open animation is over the eye follows the pointer, turning
 * up to maxAngle toward it; while closed it turns back to its rest rotation.
 */
using UnityEngine;

public class EyeFollowCurser : Script
{
    public enum MainMenuStates
    {
        RecordAnimationOpen,
        RecordAnimationClose,
        FollowCursor,
    }

    public string openAnimation = "eyeOpen";
    public string closeAnimation = "eyeClose";
    public float maxAngle = 25f;
    public float turnSpeed = 5f;

    private MainMenuStates state = MainMenuStates.RecordAnimationClose;
    private Quaternion restRotation;

    void Awake()
    {
        restRotation = Transform.localRotation;
    }

    public void SetState(MainMenuStates state)
    {
        this.state = state;
        if (Animation != null && state != MainMenuStates.FollowCursor)
        {
            Animation.Play(state == MainMenuStates.RecordAnimationOpen ? openAnimation : closeAnimation);
        }
    }

    void Update()
    {
        if (state == MainMenuStates.RecordAnimationOpen && (Animation == null || !Animation.isPlaying))
        {
            state = MainMenuStates.FollowCursor;
        }
        Quaternion target = restRotation;
        if (state == MainMenuStates.FollowCursor)
        {
            Vector3 pointer = Input.mousePosition;
            float x = Mathf.Clamp(pointer.x / Screen.width * 2f - 1f, -1f, 1f);
            float y = Mathf.Clamp(pointer.y / Screen.height * 2f - 1f, -1f, 1f);
            target = restRotation * Quaternion.Euler(-y * maxAngle, x * maxAngle, 0f);
        }
        Transform.localRotation = Quaternion.Slerp(Transform.localRotation, target, turnSpeed * Time.deltaTime);
    }
}
