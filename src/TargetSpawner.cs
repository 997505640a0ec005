/*
 * Runs a level as a sequence of target rows. It picks the saved level from PlayerPrefs and spawns
 * one row prefab at a time. The next row is spawned when HasChildren(1) is false for the current
 * one. After the last row it records the win, saves the next level name, shows the popup and sets
 * random points.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDesc
{
    public string name;
    public GameObject[] targets;
}

public class TargetSpawner : MonoBehaviour
{
    private int _spawnId = 0;
    private GameObject _target;
    private GameObject[] _targetRows;

    public LoadLevelByName LoadLevel;
    public RandomPoints randomPoints;
    public TweenPosition popUp;
    public GameObject clickArea;

    public LevelDesc[] levels;
    public Transform spawnPoint;
    public AudioClip win;
    public GameObject winParticle;
    public Transform winParticlePos;
    private string _currentLevel = "Level 1";

    public string MenuLevel = "Menu";
    public string LevelKey = "Level";

    public float winVolume = 0.75f;

    void Start()
    {
        if (PlayerPrefs.HasKey(LevelKey))
        {
            FindLevelTargets(PlayerPrefs.GetString(LevelKey));
        }
        else
        {
            FindLevelTargets(string.Empty);
        }

        CreateNewRow();
    }

    void Update()
    {
        if (_target != null)
        {
            if (!_target.HasChildren(1))
            {
                CreateNewRow();
            }

            // Only passes after CreateNewRow runs out of rows and sets _spawnId to Length + 1,
            // e.g. 4 for 3 rows. _target is then null, so EndGame runs only once.
            if (_spawnId > _targetRows.Length)
            {
                EndGame();
            }
        }
    }

    void EndGame()
    {
        Instantiate(winParticle, winParticlePos.position, winParticle.transform.rotation);
        Destroy(clickArea);

        // Writes 3 under the level name itself as the key, separately from LevelKey.
        PlayerPrefs.SetInt(_currentLevel, 3);
        var index = Array.FindIndex(levels, l => l.name == _currentLevel);

        // The last level saves no next name; LoadLevel is pointed at the menu instead.
        if (index + 1 < levels.Length)
        {
            PlayerPrefs.SetString(LevelKey, levels[index + 1].name);
        }
        else
        {
            LoadLevel.baseLevel = MenuLevel;
        }

        PlayerPrefs.Save();

        Singleton<AudioManager>.Instance.Play(win, Vector3.zero, winVolume);
        popUp.PlayForward();
        randomPoints.SetPoints();
    }

    void FindLevelTargets(string level)
    {
        // An unknown or empty saved name falls back to the first level, with a warning; when there
        // are no levels at all, only an error is logged.
        var levelTarget = Array.Find(levels, desc => desc.name == level);

        if (levelTarget != null)
        {
            _currentLevel = level;
            _targetRows = levelTarget.targets;
        }
        else if (levels.Length > 0)
        {
            levelTarget = levels[0];
            _currentLevel = levelTarget.name;
            _targetRows = levelTarget.targets;
            Debug.LogWarning("Level named: " + level + " not found! Set to first level");
        }
        else
        {
            Debug.LogError("No levels found on " + gameObject.name);
        }
    }

    void CreateNewRow()
    {
        if (_spawnId < _targetRows.Length)
        {
            _target = Instantiate(_targetRows[_spawnId], spawnPoint.position, Quaternion.identity);
            _spawnId++;
        }
        else
        {
            _spawnId = _targetRows.Length + 1;
            _target = null;
        }
    }   
}
