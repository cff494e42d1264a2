/*
 * Data holder whose only field is an array of IdWithCount entries named list.
 */
using UnityEngine;

public class DroidFishDuration {

	public IdWithCount[] list;

}
