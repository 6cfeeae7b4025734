using System.Collections.Generic;
using UnityEngine;

public class ParticleController : SYTARABehaviour
{
	public delegate void Callback(ParticleController pc);

	[SerializeField]
	public int sortingLayerOrder;

	[SerializeField]
	private SortingLayerType type;

	[SerializeField]
	private float playbackSpeed = 1f;

	private Callback _callback;
	private List<ParticleSystem> particles = new List<ParticleSystem>();

    [HideInInspector]
	public float duration { get; set; }

	private void Awake()
	{
		Reorder();
    }
        
	/// <summary>
	/// Collects every ParticleSystem below this object, at any depth, applies the sorting layer and
	/// order, and keeps the longest duration as the wait time. The list is not cleared first, so
	/// calling this again adds each system a second time.
	/// </summary>
	public void Reorder()
	{
		Transform tr = transform;
		for (int i = 0; i < tr.childCount; i++)
		{
			Transform child = tr.GetChild(i);
			AddParticleComponentToList(child, particles);
		}
		
		for(int i = 0; i < particles.Count; i++)
		{
			Renderer renderer;
			ParticleSystem ps = particles[i];
			
			renderer = ps.GetComponent<Renderer>();
			
			// Every particle renderer gets the same order, and its layer name comes from the enum
			// name, so the enum names must match the project's sorting layer names.
			renderer.sortingOrder = sortingLayerOrder;
			renderer.sortingLayerName = type.ToString();
			duration = (duration < ps.duration) ? ps.duration : duration;
		}
	}
	
	private void AddParticleComponentToList(Transform target, List<ParticleSystem> list)
	{
		Transform       tr = target.transform;
		ParticleSystem  ps = tr.gameObject.GetComponent<ParticleSystem>();
		
		if (ps != null)
		{
			list.Add(ps);
		}
		
		for (int i=0; i<tr.childCount; ++i)
		{
            Transform child = tr.GetChild(i);
			AddParticleComponentToList(child, list);
		}
	}
	
	/// <summary>
	/// A null callback keeps the previous one. Starting again stops the running coroutine, so only
	/// the latest play reports completion.
	/// </summary>
	public void Play(Callback callback = null)
	{
		if (callback != null)
		{
			_callback = callback;
		}
		
		StopCoroutine("Co_Play");
		StartCoroutine("Co_Play");
	}
	
	private System.Collections.IEnumerator Co_Play()
	{
		for(int i = 0; i < particles.Count; i++)
		{
			ParticleSystem particle = particles[i];
			particle.playbackSpeed = playbackSpeed;
			particle.Play();
		}

		// Waits the longest system duration, not until the particles have died out, so long
		// lifetimes may still be visible when the callback runs.
		yield return new WaitForSeconds(duration);
	
		if (_callback != null)
		{
			_callback(this);
		}
	}
	
	/// <summary>
	/// Stops emission only; a pending completion callback still fires.
	/// </summary>
	public void Stop()
	{
		for(int i = 0; i < particles.Count; i++)
		{
			ParticleSystem particle = particles[i];
			particle.Stop();
		}
	}
}
