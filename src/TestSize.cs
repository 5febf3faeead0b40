/*
 * Declares an empty Script subclass that adds no fields or behaviour.
 */
using UnityEngine;

public class TestSize : Script
{
}
