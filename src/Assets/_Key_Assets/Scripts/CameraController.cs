/*
 * Drives an orthographic camera. When it is neither paused nor in battle, dragging with the left
 * mouse button slides it along x within minPosX..maxPosX. ToGame glides it to gamePosition, and
 * ToFactory glides it back to the spot it left. All moves write m_Position, and Update copies that
 * to the transform each frame, adding a random offset while a shake lasts, so shaking never shifts
 * the stored position. Awake must run first, as it sets m_Camera and instance.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraController : MonoBehaviour
{
    public static CameraController instance;

    [Tooltip("Границы прокрутки камеры по базе")]
    public float minPosX;
    public float maxPosX;
    [Tooltip("Позиция камеры в бою")]
    public Vector3 gamePosition;
    public float durationMove = 1f;
    public float durationShake = 0.2f;
    public float amplitudeShake = 0.1f;

    Camera m_Camera;
    Vector3 m_Position;
    Vector3 m_FactoryPosition;
    Vector3 m_PrevMousePosition;
    bool m_IsPaused;
    bool m_IsInGame;
    float m_TimeEndShake;

    public Vector3 cameraPosition => m_Position;

    // видимая камерой область
    public Bounds cameraBounds
    {
        get
        {
            // Full visible size from the orthographic half-height and the screen aspect: size 5 on
            // 1920x1080 gives 10 by about 17.8 units, centred on the unshaken position.
            float height = m_Camera.orthographicSize * 2;
            float width = height * Screen.width / Screen.height;
            return new Bounds(m_Position, new Vector3(width, height, 0));
        }
    }

    void Awake()
    {
        instance = this;
        m_Camera = GetComponent<Camera>();
        m_Position = transform.position;
        m_FactoryPosition = m_Position;
    }

    void Update()
    {
        // перетаскивание по базе
        if (!m_IsPaused && !m_IsInGame)
        {
            Vector3 mousePosition = Input.mousePosition;
            if (Input.GetMouseButtonDown(0))
            {
                // The press frame only records the pointer, so the drag starts without a jump.
                m_PrevMousePosition = mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                // Converts screen pixels to world units: size 5 at 1080 px high gives about
                // 0.0093, so dragging 108 px left moves the camera 1 unit right.
                float unitsPerPixel = m_Camera.orthographicSize * 2 / Screen.height;
                m_Position.x = Mathf.Clamp(m_Position.x + (m_PrevMousePosition.x - mousePosition.x) * unitsPerPixel, minPosX, maxPosX);
                m_PrevMousePosition = mousePosition;
            }
        }

        Vector3 shake = Vector3.zero;
        if (Time.time < m_TimeEndShake)
            shake = new Vector3(Random.Range(-amplitudeShake, amplitudeShake), Random.Range(-amplitudeShake, amplitudeShake), 0);
        transform.position = m_Position + shake;
    }

    public Vector2 ScreenToWorldPoint(Vector2 screenPosition)
    {
        return m_Camera.ScreenToWorldPoint(screenPosition);
    }

    public void SetPaused(bool paused)
    {
        m_IsPaused = paused;
    }

    public void SetPosNormalized(float t)
    {
        m_Position.x = Mathf.Lerp(minPosX, maxPosX, t);
    }

    public void Shake()
    {
        m_TimeEndShake = Time.time + durationShake;
    }

    public Coroutine ToGame()
    {
        m_IsInGame = true;
        // Remembers the drag position for ToFactory, and the returned Coroutine lets a caller wait
        // for the camera to arrive.
        m_FactoryPosition = m_Position;
        return StartCoroutine(ProgramMoveTo(gamePosition));
    }

    public void ToFactory()
    {
        m_IsInGame = false;
        StartCoroutine(ProgramMoveTo(m_FactoryPosition));
    }

    IEnumerator ProgramMoveTo(Vector3 target)
    {
        Vector3 startPosition = m_Position;
        float timePassed = 0;
        while (timePassed < durationMove)
        {
            timePassed += Time.deltaTime;
            // Clamp01 makes the last frame land exactly on target even when the time passed
            // overshoots durationMove.
            m_Position = Vector3.Lerp(startPosition, target, Mathf.Clamp01(timePassed / durationMove));
            yield return null;
        }
    }
}
