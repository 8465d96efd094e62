/*
 * Empty marker component; ca_skill_st_slow finds it among its children and destroys its GameObject
 * when the slow ends.
 */
using UnityEngine;

public class ca_skill_st_slow_debuff : MonoBehaviour {

}
