/*
 * Instantiates the star prefab once per interval at a random point inside a box centred on this
 * object, until the object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class StarSpawner : MonoBehaviour
{
    [SerializeField] private GameObject m_starPrefab;
    [SerializeField] private float m_spawnInterval = 15;
    [SerializeField] private float m_spawnRadiusX = 100;
    [SerializeField] private float m_spawnRadiusY = 100;
    [SerializeField] private float m_spawnRadiusZ = 100;

    private bool m_spawnStar = true;

    void Start()
    {
        StartCoroutine("SpawnStars");
    }

    void OnDestroy()
    {
        m_spawnStar = false;
        StopCoroutine("SpawnStars");
    }

    IEnumerator SpawnStars()
    {
        // The first star appears only after one full interval.
        yield return new WaitForSeconds(m_spawnInterval);

        while (m_spawnStar)
        {
            // Each axis gets a uniform random offset in [-radius, radius]. With the defaults, a
            // star lands up to 100 units from the spawner on each axis.
            Vector3 _position = new Vector3(
                Random.Range(-m_spawnRadiusX, m_spawnRadiusX),
                Random.Range(-m_spawnRadiusY, m_spawnRadiusY),
                Random.Range(-m_spawnRadiusZ, m_spawnRadiusZ)
                );
            // The offset is relative to the spawner's current world position, so moving the
            // spawner moves the box.
            _position += transform.position;
            GameObject.Instantiate(m_starPrefab, _position, Quaternion.identity);
            yield return new WaitForSeconds(m_spawnInterval);
        }
    }
}
