/*
 * Scrolls a texture offset at uvAnimationRate units per second while the component is enabled and
 * its renderer is visible. The accumulated offset goes to every renderer in _RendererList or, when
 * that list is null or empty, to the material cached from this object's renderer in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class UVScroller : MonoBehaviour
{
	public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
	public string textureName = "_MainTex";
	public int materialIndex;
	public  List<Renderer> _RendererList = null;

	Vector2 uvOffset = Vector2.zero;
	
	void Start()
	{
		if ( renderer != null)
		{
			material = renderer.materials[materialIndex];
		}
	}

	private bool _enabled = false;

	void OnEnable()
	{
		_enabled = true;
	}

	void OnDisable()
	{
		_enabled = false;
	}

	/// <summary>
	/// Visibility and enable events share one flag, so whichever event fired last decides whether
	/// LateUpdate scrolls.
	/// </summary>
	void OnBecameVisible()
	{
		_enabled = true;
	}

	void OnBecameInvisible()
	{
		_enabled = false;
	}

	void LateUpdate() 
	{
		if (_enabled )
		{
			uvOffset += (uvAnimationRate * Time.deltaTime);

            if (_RendererList != null && _RendererList.Count > 0)
            {
                SetTextureOffsets();
            }
            else
            {
                material.SetTextureOffset(textureName, uvOffset);
            }
		} 
	}

    void SetTextureOffsets()
    {       
        for (int i = 0; i < _RendererList.Count; i++)
        {        
            if (_RendererList[i] != null)
            {
                _RendererList[i].material.SetTextureOffset(textureName, uvOffset);
            }
        }
    }

	private Material material;
}
