/*
 * Holds a numbered rectangle of map cells, keeps its corners ordered, converts the cell bounds to
 * world units through Niwatower.CellSize and tests whether a cell coordinate lies inside.
 */
using System;
using UnityEngine;

[Serializable]
public class AreaRect
{
    public int AreaWidth;
    public int AreaHeight;
    public int AreaNo;
	public int left;
	public int top;
	public int right;
	public int bottom;

    /// <summary>
    /// Swaps arguments as needed so that left ≤ right and bottom ≤ top, with top as the larger y.
    /// For example, (1, 5, 2, 3, 8) gives left 3, right 5, bottom 2, top 8, width 2 and height 6.
    /// </summary>
    public AreaRect(int areano, int left, int top, int right, int bottom)
	{
		if (left <= right) {
			this.left	= left;
			this.right	= right;
		} else {
			this.right	= left;
			this.left	= right;
		}
		if (bottom <= top) {
			this.bottom = bottom;
			this.top	= top;
		} else {
			this.bottom	= top;
			this.top	= bottom;
		}

        AreaNo = areano;
        AreaWidth = this.right - this.left;
        AreaHeight = this.top - this.bottom;
    }
    public int Area
    {
        get { return this.AreaNo; }
    }
    public int NextArea
    {
        get { return this.AreaNo + 1; }
    }

    public float PositionLeft
    {
        get { return this.left * Niwatower.CellSize; }
    }

    public float PositionTop
    {
        get { return this.top * Niwatower.CellSize; }
    }

    public float PositionRight
    {
        get { return this.right * Niwatower.CellSize; }
    }

    public float PositionBottom
    {
        get { return this.bottom * Niwatower.CellSize; }
    }


    private void Move(int x, int y)
    {
        this.left = x;
        this.top = y + AreaHeight;
        this.right = x + AreaWidth;
        this.bottom = y;
    }

    public bool isInvalid()
    {
        // A zero width or height means both corners were given on the same column or row.
        if (this.AreaWidth == 0 || this.AreaHeight == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public Rect GetClipingRect()
    {
        // The Rect is anchored at the bottom-left corner, so its height grows upward to
        // PositionTop.
        return new Rect(PositionLeft, PositionBottom, AreaWidth * Niwatower.CellSize, AreaHeight * Niwatower.CellSize);
    }

    /// <summary>
    /// エリアと重なっているか
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    public bool Intersect(int x, int y)
    {
		// right >= 1でめんどくさいので例外処理
		if (right >= 1) {
			// Half-open test: the left and bottom edges are inside, the right and top edges are
			// not, so a 1x1 area holds exactly one cell.
			if ((x >= left) && 
			    (x <  right) &&
			    (y >= bottom) && 
			    (y <  top)) {
				
				return true;
				
			} else {
				return false;
			}

		} else {
			
			if ((x >= left) && 
			    (x <  right) &&
			    (y >= bottom) && 
			    (y <  top)) {
				
				return true;
				
			} else {
				return false;
			}
		}
    }

    public bool Intersect(float x, float y)
    {
        // Casting truncates toward zero, so -0.5 becomes 0 and counts as column or row 0.
        return Intersect((int)x, (int)y);
    }

    public bool Intersect(Vector3 vPosition)
    {
        // z is ignored.
        return Intersect(vPosition.x, vPosition.y);
    }

}
