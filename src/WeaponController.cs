using UnityEngine;
using System.Linq;

/// <summary>
/// The plane's weapons; each index is also the weapon's icon in GameHUD's weapon list.
/// </summary>
public class WeaponController : MonoBehaviour {
	[SerializeField] private int[] m_damage = { 25, 100 };
	[SerializeField] private float[] m_range = { 1000, 1500 };
	private int m_currentWeapon;

	public int CurrentWeapon {
		get { return m_currentWeapon; }
	}

	/// <summary>
	/// Fires straight ahead: the nearest target in line and in range takes the damage, with this
	/// plane as the killer.
	/// </summary>
	public void LaunchWeapon () {
		RaycastHit[] _hits = Physics.RaycastAll(transform.position, transform.forward, m_range[m_currentWeapon]);
		foreach (RaycastHit _hit in _hits.OrderBy(h => h.distance)) {
			DamageManager _target = _hit.collider.GetComponent<DamageManager>();
			if (_target) {
				_target.ApplyDamage(m_damage[m_currentWeapon], gameObject);
				return;
			}
		}
	}

	public int SwitchWeapon () {
		m_currentWeapon = (m_currentWeapon + 1) % m_damage.Length;
		return m_currentWeapon;
	}
}
