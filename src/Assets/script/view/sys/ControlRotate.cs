/*
 * Rotates this object when the mouse is dragged: horizontal travel turns it around Y, and vertical
 * travel tilts it around X, at 0.3 degrees per pixel from the angles at press time. The tilt is
 * wrapped to -180..180 and clamped to -30..85, then tweened there over 0.5 s.
 */
using UnityEngine;
using DG.Tweening;

public class ControlRotate : MonoBehaviour
{
    bool mouseDown;
    Vector3 startPos;//按下时鼠标的位置
    Vector3 startAngle;
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
            startPos = Input.mousePosition;
            startAngle = transform.localEulerAngles;
        }
        if (Input.GetMouseButton(0) && mouseDown)
        {

            // If the mouse has not moved since the press, no tween starts, so a plain click leaves
            // the rotation alone.
            if (startPos == Input.mousePosition)
                return;
            float y = Input.mousePosition.x - startPos.x;
            float x = Input.mousePosition.y - startPos.y;
            Vector3 newAngle = startAngle + new Vector3(-x, y, 0) * 0.3f;
            // localEulerAngles reports 0 to 360, so 350 becomes -10 here. Without this wrap, a
            // slight upward tilt would be clamped to 85.
            while (newAngle.x > 180)
            {
                newAngle.x -= 360;
            }
            while (newAngle.x < -180)
            {
                newAngle.x += 360;
            }
            if (newAngle.x < -30)
            {
                newAngle.x = -30;
            }
            if (newAngle.x > 85)
            {
                newAngle.x = 85;
            }
            transform.DORotate(newAngle, 0.5f);
        }
        if (Input.GetMouseButtonUp(0))
        {
            mouseDown = false;
        }
    }
}
