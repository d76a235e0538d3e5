/*
 * Marker attribute with no members, used to tag fields as Spine atlas regions.
 */
using UnityEngine;

public class SpineAtlasRegion : PropertyAttribute {
}
