/*
 * Declares four compass directions, N, S, E and W, valued 0 to 3.
 */
using UnityEngine;

public enum Direction { N, S, E, W } ;
