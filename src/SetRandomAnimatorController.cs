/*
 * On Awake, assigns one randomly chosen controller to the sibling Animator; integer Random.Range
 * excludes its upper bound, and an empty array leaves the Animator unchanged.
 */
using System;
using UnityEngine;

public class SetRandomAnimatorController : MonoBehaviour
{
	private Animator animator;

	public RuntimeAnimatorController[] controllers;

	private void Awake()
	{
		animator = GetComponent<Animator>();
		if (controllers.Length != 0)
		{
			animator.runtimeAnimatorController = controllers[UnityEngine.Random.Range(0, controllers.Length)];
		}
	}
}
