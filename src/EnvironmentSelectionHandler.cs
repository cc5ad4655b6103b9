/*
 * Keeps one instantiated environment prefab at a time, destroying the previous one before
 * spawning. SetEnviID chooses the index. SetEnvironment spawns that prefab, finds its table and
 * applies the table texture saved under UsingTableID; the same saved ID also picks the table
 * sprite.
 */
using UnityEngine;

public class EnvironmentSelectionHandler : MonoBehaviour
{
    public GameObject[] _Environments;
	public Texture2D[] _TableRenderrers; 
    public Sprite[] _Table;
    private int id = 1;
    private GameObject mEnivironmentPrefab;
    private Transform mTable;
    private int mCurrentEnvID;

	public int SetEnviID
    {
        set
        {
            mCurrentEnvID = value;
        }
    }
    
	public Sprite GetCurrentTable
	{
		get 
		{
			return _Table[PlayerPrefs.GetInt("UsingTableID")];
		}
	}

    public void SetEnvironment()
    {
        // Only the top of the range is clamped: with 3 environments, ID 5 becomes 2.
        if (mCurrentEnvID >= _Environments.Length)
        {
            mCurrentEnvID = _Environments.Length - 1;
        }

        if (mEnivironmentPrefab != null)
        {
            Destroy(mEnivironmentPrefab);
        }

        mEnivironmentPrefab = Instantiate(_Environments[mCurrentEnvID]);
        mTable = mEnivironmentPrefab.GetComponent<Environment>().GetTable;

        SetUsingTable(PlayerPrefs.GetInt("UsingTableID"));
    }

	public void SetUsingTable(int pTextureID)
	{
        // Before the first SetEnvironment no table is known, so nothing is changed.
        if (mTable == null)
        {
            return;
        }
		mTable.GetComponent<MeshRenderer>().material.mainTexture = _TableRenderrers[pTextureID];
	}

	public void DestroyEnvironment()
    {
        if (mEnivironmentPrefab != null)
        {
            Destroy(mEnivironmentPrefab);
        }
    }
    public void ChangeDummyEnv()
    {
        // Cycles through the environments, starting at index 1 and wrapping to 0 past the end.
        if (id >= _Environments.Length || id < 0)
        {
            id = 0;
        }
        if (mEnivironmentPrefab != null)
        {
            Destroy(mEnivironmentPrefab);
        }
        mEnivironmentPrefab = Instantiate(_Environments[id]);
        id++;
    }
}
