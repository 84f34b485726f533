using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// The hand-held wind gauge. Outside it spins up and shows the night's wind speed; indoors it
/// spins down. The glow marks it as an item to pick up.
/// </summary>
public class Anemometer : MonoBehaviour
{
    public bool isRotating;
    public bool isStopped = true;

    public Transform cups;
    public float maxSpeed = 720f;
    public float spinUpTime = 2f;
    float speed;

    public TMP_Text windText;
    public Renderer glowRenderer;

    void Update()
    {
        if (speed > 0)
        {
            cups.Rotate(0f, speed * Time.deltaTime, 0f);
        }
    }

    public IEnumerator StartMoving()
    {
        isStopped = false;
        while (speed < maxSpeed)
        {
            speed = Mathf.MoveTowards(speed, maxSpeed, maxSpeed / spinUpTime * Time.deltaTime);
            yield return null;
        }
        windText.text = CurrentWind().ToString();
    }

    public IEnumerator StopMoving()
    {
        windText.text = "";
        while (speed > 0)
        {
            speed = Mathf.MoveTowards(speed, 0f, maxSpeed / spinUpTime * Time.deltaTime);
            yield return null;
        }
        isStopped = true;
    }

    public void StopCoroutines()
    {
        StopAllCoroutines();
    }

    public void GlowOffInstant()
    {
        glowRenderer.material.DisableKeyword("_EMISSION");
    }

    /// <summary>
    /// The wind speed of the night being played, as the report expects it.
    /// </summary>
    int CurrentWind()
    {
        WatchTowerManager tower = GameManager.instance.watchTowerManager;
        switch (tower.seq)
        {
            case WatchTowerManager.Seq.Seq2: return tower.seq2Wind;
            case WatchTowerManager.Seq.Seq3: return tower.seq3Wind;
            case WatchTowerManager.Seq.Seq4: return tower.seq4Wind;
            case WatchTowerManager.Seq.Seq5: return tower.seq5Wind;
            case WatchTowerManager.Seq.Seq6: return tower.seq6Wind;
            case WatchTowerManager.Seq.Seq7: return tower.seq7Wind;
            case WatchTowerManager.Seq.Seq8: return tower.seq8Wind;
            default: return tower.seq1Wind;
        }
    }
}
