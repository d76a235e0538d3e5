/*
 * Builds a hidden physics copy of this skeleton object at start, and makes the original's bones
 * follow that copy. Start clones the object and strips the bone utility components from the clone.
 * It rescales the clone's joint anchors and removes joints, rigidbodies and colliders from the
 * original. It then pairs each clone bone that has a rigidbody with the original bone of the same
 * name. FixedUpdate drives the clone root's rigidbody to the original's pose and copies each
 * paired clone bone's local pose onto its original.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

//the Root object must have this script
public class SkeletonUtilityKinematicShadow : MonoBehaviour
{
    public Transform parent;
    Dictionary<Transform, Transform> shadowTable;
    GameObject shadowRoot;
    public bool hideShadow = true;

    void Start()
    {
        // Instantiate copies this object with all its children and components, including this
        // script, which is removed from the copy below.
        shadowRoot = Object.Instantiate(this.gameObject) as GameObject;
        if (hideShadow) shadowRoot.hideFlags = HideFlags.HideInHierarchy;

        if (parent == null)
        {
            shadowRoot.transform.parent = this.transform.root;
        }
        else
        {
            shadowRoot.transform.parent = parent;
        }

        shadowTable = new Dictionary<Transform, Transform>();

        Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());

        // Clean Hierarchy
        shadowRoot.transform.position = this.transform.position;
        shadowRoot.transform.rotation = this.transform.rotation;
        Vector3 worldRight = this.transform.TransformPoint(Vector3.right);
        // The distance to the point one unit right gives the root's world scale along x. With a
        // root scaled 2 this is 2, so every clone joint anchor is doubled to make up for resetting
        // the clone's scale to one.
        float rootScaleMagnitude = Vector3.Distance(this.transform.position, worldRight);
        shadowRoot.transform.localScale = Vector3.one;

        // Fix Positions
        Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();
        foreach (Joint j in joints)
        {
            j.connectedAnchor *= rootScaleMagnitude;
        }

        Joint[] currentJoints = this.GetComponentsInChildren<Joint>();
        foreach (Joint j in currentJoints)
        {
            Destroy(j);
        }
        Rigidbody[] currentBody = this.GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody j in currentBody)
        {
            Destroy(j);
        }
        Collider[] currentCollider = this.GetComponentsInChildren<Collider>();
        foreach (Collider j in currentCollider)
        {
            Destroy(j);
        }

        SkeletonUtilityBone[] utilBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
        SkeletonUtilityBone[] localUtilBones = this.GetComponentsInChildren<SkeletonUtilityBone>();
        foreach (var currentUtilBone in localUtilBones)
        {
            if (currentUtilBone.gameObject == this.gameObject) continue; // ignore root
            foreach (var newUtilBone in utilBones)
            {
                // Clone bones without a rigidbody are never paired, so their pose is never copied
                // back.
                if (newUtilBone.GetComponent<Rigidbody>() == null) continue;

                if (newUtilBone.boneName == currentUtilBone.boneName)
                {
                    // The break keeps the first name match. Dictionary.Add throws if two original
                    // bones share a name and map to the same clone transform.
                    shadowTable.Add(newUtilBone.transform, currentUtilBone.transform);
                    break;
                }
            }
        }
        foreach (var newUtilBone in utilBones)
        {
            Destroy(newUtilBone);
        }
    }

    void FixedUpdate()
    {
        // Relies on Start having run and on the clone root carrying a Rigidbody.
        shadowRoot.GetComponent<Rigidbody>().MovePosition(this.transform.position);
        shadowRoot.GetComponent<Rigidbody>().MoveRotation(this.transform.rotation);
        foreach (var tableEntry in shadowTable)
        {
            // Copies the local pose rather than the world pose, so each original bone matches its
            // clone relative to its own parent.
            tableEntry.Value.localPosition = tableEntry.Key.localPosition;
            tableEntry.Value.localRotation = tableEntry.Key.localRotation;
        }
    }
}
