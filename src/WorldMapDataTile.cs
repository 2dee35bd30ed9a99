/*
 * Holds the state of one map cell: ground type, optional tree, rock, boat and lighthouse records,
 * a road index and a private offset. The offset's y is exposed as height and its x and z as
 * displacement. The copy constructor clones each prop, so copied maps can be edited independently.
 */
using System;
using UnityEngine;

[Serializable]
public class WorldMapDataTile
{
    public class PropInfo 
    {
        /// <summary>
        /// rnd and scale are drawn from UnityEngine.Random on every construction, even in the copy
        /// constructor, which then overwrites them with the source's values.
        /// </summary>
        public int rnd = UnityEngine.Random.Range(0, int.MaxValue);
        public Vector3 scale = Vector3.one * UnityEngine.Random.Range(0.75f, 1.1f); 
        public Quaternion rotation = Quaternion.identity;

        public PropInfo()
        {
        }
        
        public PropInfo(PropInfo source)
        {
            this.rnd = source.rnd;
            this.scale = source.scale;
            this.rotation = source.rotation;
        }
    }

    public GroundType groundType;
    
    public PropInfo tree;
    public PropInfo rock;
    public PropInfo boat;
    public PropInfo lightHouse;

    private Vector3 offset = Vector3.zero;

    /// <summary>
    /// Defaults to -1 and is carried over by the copy constructor.
    /// </summary>
    public int roadIndex = -1;
    
    public WorldMapDataTile()
    {
    }
    
    public WorldMapDataTile(GroundType _groundType, Vector3 _offset)
    {
        this.groundType = _groundType;
        this.offset = _offset;
    }
    
    public WorldMapDataTile(WorldMapDataTile source)
	{
        this.groundType = source.groundType;
        this.offset = source.offset;
	    this.tree = source.tree == null ? null : new WorldMapDataTile.PropInfo(source.tree);
        this.rock = source.rock == null ? null : new WorldMapDataTile.PropInfo(source.rock);
        this.boat = source.boat == null ? null : new WorldMapDataTile.PropInfo(source.boat);
        this.lightHouse = source.lightHouse == null ? null : new WorldMapDataTile.PropInfo(source.lightHouse);
        this.roadIndex = source.roadIndex;
	}

    public Vector3 GetOffset()
    {
        return this.offset;
    }
    
    public float height
    {
        get
        {
            return this.offset.y;
        }
        set
        {
            this.offset.y = value;
        }
    }

    /// <summary>
    /// Maps the 2D value onto offset x and z, leaving height as it is.
    /// </summary>
    public Vector2 displacement
    {
        get
        {
            return new Vector2(this.offset.x, this.offset.z);
        }
        set
        {
            this.offset.x = value.x;
            this.offset.z = value.y;
        }
    }
}
