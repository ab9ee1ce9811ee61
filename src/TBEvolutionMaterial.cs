/*
 * Describes one evolution step: the item evolved, by type and index, the index it becomes, a list
 * of material index and count pairs, and one extra item cost. MaterialItemList holds a single
 * MaterialItem, not a list.
 */
using System.Collections.Generic;

public class TBEvolutionMaterial
{
	public TBEvolutionMaterial()
	{
	}

	public long Idx {get; set;}
	public string ItemType { get; set; }
	public long ItemIdx { get; set; }
	public long NextIdx {get; set;}
	public List<Material> MaterialList { get; set; }
	public MaterialItem MaterialItemList { get; set; }

	/// <summary>
	/// An item cost given by type, index and count.
	/// </summary>
	public class MaterialItem
	{
        public MaterialItem()
        {
        }
        public string MaterialItemType { get; set; }
        public long MaterialItemIdx { get; set; }
        public long MaterialItemCount { get; set; }
	}

	/// <summary>
	/// A material given by index and count only, with no type.
	/// </summary>
	public class Material
	{
        public Material()
	    {
	    }
	    public long MaterialIdx { get; set; }
	    public long MaterialCount { get; set; }
	}

}
