/*
 * Holds a tower's base cooldown and damage plus modifiers; Cast applies the modifiers, and
 * CDUpdate and DUpdate reset each value to its base.
 */
using UnityEngine;

public class ca_tower_accesor : MonoBehaviour {
 public float tower_AttackCD;
 public int towerDamage;
 public float AttackCD;
 public int Damage;
 public float CD_r;
 public float Damage_i;
	public void Cast () {
		// Example: base cooldown 2.0 with CD_r 0.25 gives 1.5.
		AttackCD = tower_AttackCD - tower_AttackCD * CD_r;
		Damage = Mathf.RoundToInt(towerDamage + towerDamage * Damage_i);
	}
	public void CDUpdate()
	{
		AttackCD = tower_AttackCD;
		CD_r = 0.0f;
	}
		
	public void DUpdate()
	{
		Damage = towerDamage;
		Damage_i = 0.0f;
	}
}
