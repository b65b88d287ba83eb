/*
 * Turns pointer presses and drags on a UI pad into values for named cross-platform virtual axes
 * and a named button. Start records the pad's home position and registers the axes. OnPointerDown
 * fixes a center point and presses the button. OnDrag turns the pointer's offset from that center
 * into a vector of length at most 1, which both moves the handle and feeds the axes. OnPointerUp
 * releases the button, zeroes the axes and restores the pad. ResetVPad restores alpha, positions
 * and visibility, and Start, release and OnDestroy all call it.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using UnityEngine.EventSystems;

namespace TeltaNix.CrossPlatformInput
{
    public class Joystick : MonoBehaviour, IPointerUpHandler, IPointerDownHandler, IDragHandler
    {
        public enum AxisOption
        {
            // Options for which axes to use
            Both, // Use both
            OnlyHorizontal, // Only horizontal
            OnlyVertical // Only vertical
        }

        /// <summary>
        /// Pixel radius of full deflection: an offset of this length maps to an axis value of 1,
        /// and the handle never moves farther.
        /// </summary>
        public int MovementRange = 80;
        public bool moveToTouchPoint = true;
        public AxisOption axesToUse = AxisOption.Both; // The options for the axes that the still will use
        public string horizontalAxisName = "Horizontal"; // The name given to the horizontal axis for the cross platform input
        public string verticalAxisName = "Vertical"; // The name given to the vertical axis for the cross platform input
        public string joystickName = "JoyStick";

        public GameObject vPad;
        public bool hideVPadByDefault = false;
        public GameObject handle;
        public bool hideHandleByDefault = false;

        public float normalAlpha = 0.4f;
        public float pressedAlpha = 0.8f;
        private CanvasGroup canvasGroup;

        /// <summary>
        /// startPos is the pad's home at Start; centerPos is the point OnDrag measures against, and
        /// each press sets it again.
        /// </summary>
        private Vector3 startPos;
        private Vector3 centerPos;

        private bool useX; // Toggle for using the x axis
        private bool useY; // Toggle for using the Y axis
        private CrossPlatformInputManager.VirtualAxis horizontalVirtualAxis; // Reference to the joystick in the cross platform input
        private CrossPlatformInputManager.VirtualAxis verticalVirtualAxis; // Reference to the joystick in the cross platform input


        void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }
        void Start()
        {
            // This must be read before ResetVPad moves the pad here, so it captures the position
            // the pad was placed at.
            startPos = vPad.transform.position;
            if (canvasGroup == null)
            {
                Debug.LogError("[Joystick.Start()] Component CanvasGroup is null.");
            }

            CreateVirtualAxis();
            ResetVPad();
        }

        void OnEnable()
        {
            
        }

        void OnDestroy()
        {
            // Axes exist only for the enabled directions, so only those are removed from the input
            // manager.
            if (useX) horizontalVirtualAxis.Remove();
            if (useY) verticalVirtualAxis.Remove();
            ResetVPad();
        }

        void CreateVirtualAxis()
        {
            // set axes to use
            useX = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyHorizontal);
            useY = (axesToUse == AxisOption.Both || axesToUse == AxisOption.OnlyVertical);

            // create new axes based on axes to use
            if (useX) horizontalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(horizontalAxisName);
            if (useY) verticalVirtualAxis = new CrossPlatformInputManager.VirtualAxis(verticalAxisName);
            if (useX) CrossPlatformInputManager.RegisterVirtualAxis(horizontalVirtualAxis);
            if (useY) CrossPlatformInputManager.RegisterVirtualAxis(verticalVirtualAxis);
        }
        void UpdateVirtualAxis(Vector2 axis)
        {
            if (useX) horizontalVirtualAxis.Update(axis.x);
            if (useY) verticalVirtualAxis.Update(axis.y);
        }
        public void OnPointerDown(PointerEventData data)
        {
            canvasGroup.alpha = pressedAlpha;
            if (moveToTouchPoint)
            {
                // The pad jumps under the finger, so a drag starts from zero deflection wherever
                // the touch lands.
                centerPos = data.position;
                vPad.transform.position = data.position;
            }
            else
            {
                centerPos = startPos;
            }
            CrossPlatformInputManager.SetButtonDown(joystickName);
            handle.SetActive(true);
        }

        public void OnDrag(PointerEventData data)
        {
            // Example with MovementRange 80: a pointer 40 px right and 120 px up gives input (0.5,
            // 1.5), magnitude about 1.58. That is normalized to about (0.32, 0.95), so the handle
            // sits 80 px from center.
            Vector2 offset = data.position - new Vector2(centerPos.x, centerPos.y);
            Vector2 input = offset / MovementRange;
            if (input.magnitude > 1)
            {
                input.Normalize();
            }
            handle.transform.localPosition = new Vector3(input.x * MovementRange, input.y * MovementRange, 0);
            UpdateVirtualAxis(input);
        }

        public void OnPointerUp(PointerEventData data)
        {
            ResetVPad();
            CrossPlatformInputManager.SetButtonUp(joystickName);
            // OnDrag sends values only while the pointer moves, so without this zeroing the last
            // deflection would stay on the axes after release.
            UpdateVirtualAxis(Vector2.zero);
        }

        void ResetVPad()
        {
            canvasGroup.alpha = normalAlpha;
            centerPos = startPos;
            vPad.transform.position = startPos;
            // The handle goes back to the home point in world space, then shows or hides by the
            // default flags. OnPointerDown shows it again regardless of those flags.
            handle.transform.position = startPos;
            handle.SetActive(!hideHandleByDefault);
            vPad.SetActive(!hideVPadByDefault);
        }
    }
}
