/*
 * Sets the render queue of the material on each child renderer that has one, first in Awake and
 * then in any frame where the public renderQueue value has changed.
 */
using UnityEngine;

public class SimpleMaterialRenderQueue : MonoBehaviour
{
	private int renderQueueBefore;

	public int renderQueue = 2999;

	private void Awake()
	{
		UpdateRenderQueue();
	}

	private void Update()
	{
		if (renderQueueBefore != renderQueue)
		{
			UpdateRenderQueue();
		}
	}

	private void UpdateRenderQueue()
	{
		// Recorded first, so Update stops re-applying until the value changes again.
		renderQueueBefore = renderQueue;
		Renderer[] componentsInChildren = GetComponentsInChildren<Renderer>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			if (componentsInChildren[i].material != null)
			{
				componentsInChildren[i].material.renderQueue = renderQueue;
			}
		}
	}
}
