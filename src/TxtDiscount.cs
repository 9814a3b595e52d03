/*
 * Holds a sale SKU string and an unassigned TextMesh field.
 */
using UnityEngine;

public class TxtDiscount : MonoBehaviour
{
	public string skuSale;

	private TextMesh mesh;
}
