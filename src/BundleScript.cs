/*
 * Holds the cross-promotion entries that GetBundle reads from the bundled prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class BundleScript : MonoBehaviour
{
	public CrossPromotion[] crossPromotions;
}
