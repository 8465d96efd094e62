/*
 * Empty marker component; ca_skill_ft_ignite finds it among its children and destroys its
 * GameObject.
 */
using UnityEngine;

public class ca_skill_ft_ignite_debuff : MonoBehaviour {

}
