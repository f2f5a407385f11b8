/*
 * A lazily created singleton whose tables are built once, on first access to _Instance. The tables
 * are an ordered list of letter codes, four axis directions and physics layer indices looked up by
 * name. GetBallLV and GetMaterIndex fold a power number onto a cycle from 1 to 10.
 */
using UnityEngine;
using System.Collections.Generic;

public class Manager_Math {	
	private static Manager_Math _meInstance;
	public static Manager_Math _Instance
	{
		get 
		{ 
			if(_meInstance == null)
			{
				_meInstance = new Manager_Math();
				_meInstance.InitLetter();
			}
			return _meInstance; 
		}
	}
		
	/// <summary>
	/// Indices 0–3 hold K, M, B and T; 4–25 the other 22 letters in alphabetical order; 26–701
	/// every pair from AA to ZZ. That makes 702 entries in all.
	/// </summary>
	List<char[]>  m_LetterList  = new List<char[]>();
	Vector3[] m_WallDir = new Vector3[4];
	int[] m_Layer = new int[(int)Layer_Object.Max];
	void InitLetter()
	{
		List<char[]> tmpList = new List<char[]>();
		tmpList.Add(new char[]{'K'});
		tmpList.Add(new char[]{'M'});
		tmpList.Add(new char[]{'B'});
		tmpList.Add(new char[]{'T'});
		//插入特殊字母
		for(int i = 0; i < tmpList.Count; i++)
		{
			m_LetterList.Add(tmpList[i]);
		}
		//A~Z
		for(char i = 'A'; i <= 'Z'; i++)
		{
			// Skips the four letters already placed at the front so none appears twice; index 4 is
			// A and index 5 is C.
			if(i == 'K')
				continue;
			if(i == 'M')
				continue;
			if(i == 'B')
				continue;
			if(i == 'T')
				continue;

			m_LetterList.Add(new char[]{i});
		}
		//AA~ZZ
		for(char i = 'A'; i <= 'Z'; i++)
		{
			for(char k = 'A'; k <= 'Z'; k++)
			{
				m_LetterList.Add(new char[]{i, k});
			}
		}
		
		// Order is -z, +z, +x, -x on the ground plane.
		m_WallDir[0] = new Vector3(0, 0 ,-1);
		m_WallDir[1] = new Vector3(0, 0, 1);
		m_WallDir[2] = new Vector3(1, 0, 0);
		m_WallDir[3] = new Vector3(-1, 0, 0);

		m_Layer[(int)Layer_Object.Ball] = LayerMask.NameToLayer("Ball");
		m_Layer[(int)Layer_Object.Wall] = LayerMask.NameToLayer("Wall");
		m_Layer[(int)Layer_Object.UI] = LayerMask.NameToLayer("UI");
		m_Layer[(int)Layer_Object.Ground] = LayerMask.NameToLayer("Ground");
		// The Laser slot takes the index of the layer named Wall_1.
		m_Layer[(int)Layer_Object.Laser] = LayerMask.NameToLayer("Wall_1");
	}

	public char[] GetLetter(int nIndex)
	{
		// Indices past the last entry (701) return null.
		if(nIndex > m_LetterList.Count -1)
		{
			return null;
		}

		return m_LetterList[nIndex];
	}

    public int GetLayer(Layer_Object emLayer) 
    {
        // Max only counts the layers, so it yields -1 instead of indexing past the table.
        if (emLayer == Layer_Object.Max)
        {
            return -1;
        }
        return m_Layer[(int)emLayer];
    }

    public int GetBallLV(int nPower)
    {
        if(nPower <= 0)
        {
            return 1;
        }

        // Folds power onto 1–10: 23 gives 3, 20 gives 10, and 0 or below gives 1.
        int nLV = nPower % 10;

        if(nLV == 0)
        {
            nLV = 10;
        }

        return nLV;
    }

    public int GetMaterIndex(int nPower)
    {
        // Same folding without the guard for zero or negative power: 0 gives 10, while -3 gives -3
        // because the C# remainder keeps the sign.
        int nLV = nPower % 10;

        if (nLV == 0)
        {
            nLV = 10;
        }

        return nLV;
    }
}
