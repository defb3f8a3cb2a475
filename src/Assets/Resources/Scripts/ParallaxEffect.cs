/*
 * Shifts a background renderer horizontally in each LateUpdate by comparing the camera position
 * with the one kept from the previous frame. While the camera's bounds sit inside the renderer's
 * bounds, the renderer drifts at m_Speed against the camera's x motion. Otherwise it is snapped so
 * its edge lines up with the camera's edge.
 */
using UnityEngine;

public sealed class ParallaxEffect : MonoBehaviour
{
	#region private
	[SerializeField] private Renderer m_Renderer;
	private CameraController m_CameraController;

	/// <summary>
	/// Finds the controller lazily and seeds the previous position, so the first frame sees no
	/// movement; if the scene has no controller, the component disables itself.
	/// </summary>
	private CameraController cameraController
	{
		get
		{
			if(m_CameraController == null)
			{
				m_CameraController = FindObjectOfType<CameraController>();
				if(m_CameraController == null)
				{
					enabled = false;
				}
				else
				{
					m_PrevCamPosition = m_CameraController.cameraPosition;
				}
			}
			return m_CameraController;
		}
	}
	[SerializeField] private float m_Speed = 1f;

	private Vector3 m_PrevCamPosition = Vector3.zero;
	#endregion

	#region system private
	private void LateUpdate()
	{
		CameraController cc = cameraController;
		if(cc && m_Renderer)
		{
			Vector3 camPos = cc.cameraPosition;
			Vector3 direction = m_PrevCamPosition - camPos;
			if(direction != Vector3.zero)
			{
				Bounds bounds = m_Renderer.bounds;
				Bounds camBounds = cc.cameraBounds;
				if(camBounds.min.x > bounds.min.x && camBounds.max.x < bounds.max.x)
				{
					// ручное движение каракаткой
					Vector3 normDirection = direction / direction.magnitude;
					Vector3 position = transform.position;
					position.x += normDirection.x * m_Speed * Time.deltaTime;
					transform.position = position;
				}
				else
				{
					// Example: with camera max.x 12 and renderer max.x 10, diff is 2, and the
					// renderer moves right by 2 so its right edge meets the camera's.
					float diff = camBounds.max.x - bounds.max.x;
					if(diff > 0)
					{
						Vector3 position = transform.position;
						position.x += diff;
						transform.position = position;
					}

					diff = bounds.min.x - camBounds.min.x;
					if(diff > 0)
					{
						Vector3 position = transform.position;
						position.x -= diff;
						transform.position = position;
					}
				}
			}

			m_PrevCamPosition = camPos;
		}
	}

	private void OnDrawGizmos()
	{
		if(m_Renderer)
		{
			Bounds bounds = m_Renderer.bounds;
			Gizmos.color = Color.white;
			Gizmos.DrawWireCube(bounds.center, bounds.size);
		}
	}

	#endregion

}
