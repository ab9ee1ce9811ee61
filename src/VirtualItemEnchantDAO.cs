/// <summary>
/// Shared data shape for one enchant level: durability, sell and repair prices, three
/// ptg/mat_idx/mat_count groups and the next level's index.
/// </summary>
public class VirtualItemEnchantDAO
{
	public long idx;
	public long durability;
	public long sell_price;
	public long repair_price;
	
	public long n_ptg;
	public long n_mat_idx;
	public long n_mat_count;
	
	public long p_ptg;
	public long p_mat_idx;
	public long p_mat_count;
	
	public long m_ptg;
	public long m_mat_idx;
	public long m_mat_count;
	
	public long next_idx;
	
	public int item_count;
}
