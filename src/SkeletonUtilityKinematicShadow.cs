/*
 * Builds a physics-driven copy of this object's bone hierarchy and uses it to pose the original.
 * Start clones the object while it still has its joints, rigidbodies and colliders, then strips
 * those components from the original. It pairs each cloned bone that has a Rigidbody with the
 * original bone of the same boneName. Each FixedUpdate pushes the original's root pose into the
 * clone and copies the clone's simulated local poses back onto the paired original bones.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;

	Dictionary<Transform, Transform> shadowTable;
	GameObject shadowRoot;
	public bool hideShadow = true;

	void Start () {
		shadowRoot = Instantiate(gameObject) as GameObject;
		// The clone is only hidden from the Hierarchy window; it still simulates and renders.
		if (hideShadow) shadowRoot.hideFlags = HideFlags.HideInHierarchy;
		if (parent == null)
			shadowRoot.transform.parent = transform.root;
		else
			shadowRoot.transform.parent = parent;

		shadowTable = new Dictionary<Transform, Transform>();
		// Removed from the clone so the copy does not build a shadow of itself.
		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());
		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;
		var tp = transform.TransformPoint(Vector3.right);
		// Length of the world-space unit x axis, i.e. the world scale along x; for a lossy x scale
		// of 2 this is 2.
		var scale = Vector3.Distance(transform.position, tp);
		shadowRoot.transform.localScale = Vector3.one;

		var joints = shadowRoot.GetComponentsInChildren<Joint>();
		foreach (var j in joints) {
			// The clone's scale is reset to one, so anchors grow by the lost scale; with scale 2,
			// an anchor of (0.5,0,0) becomes (1,0,0).
			j.connectedAnchor *= scale;
		}

		// Destroy all joints.
		foreach (var j in gameObject.GetComponentsInChildren<Joint>())
			Destroy(j);

		// Destroy all rigidbodies.
		foreach (var b in gameObject.GetComponentsInChildren<Rigidbody>())
			Destroy(b);

		// Destroy all collider.
		foreach (var c in gameObject.GetComponentsInChildren<Collider>())
			Destroy(c);

		var shadowBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		var bones = gameObject.GetComponentsInChildren<SkeletonUtilityBone>();
		foreach (var bone in bones) {
			// Skips the root bone, which follows the shadow root's Rigidbody in FixedUpdate
			// instead.
			if (bone.gameObject == gameObject)
				continue;

			foreach (var shadowBone in shadowBones) {
				// Only shadow bones with a Rigidbody are paired, because only those are moved by
				// physics.
				if (shadowBone.GetComponent<Rigidbody>() == null)
					continue;

				if (shadowBone.boneName == bone.boneName)
				{
					// Dictionary.Add throws if two original bones share a boneName and match the
					// same shadow bone.
					shadowTable.Add(shadowBone.transform, bone.transform);
					break;
				}
			}
		}

		foreach (var b in shadowBones)
			Destroy(b);
	}

	void FixedUpdate () {
		// MovePosition and MoveRotation drag the shadow root to the original's pose through the
		// physics engine rather than by teleporting it.
		var r = shadowRoot.GetComponent<Rigidbody>();
		r.MovePosition(transform.position);
		r.MoveRotation(transform.rotation);
		foreach (var e in shadowTable) {
			e.Value.localPosition = e.Key.localPosition;
			e.Value.localRotation = e.Key.localRotation;
		}
	}
}
