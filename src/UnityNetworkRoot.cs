/*
 * Concrete NetworkRoot that inherits Init and every service getter unchanged.
 */
using UnityEngine;

public class UnityNetworkRoot : NetworkRoot {



}
