/// <summary>
/// 商品属性：StaticConfig中摩托车、赛道、道具等商品的基类
/// </summary>
public class ProductAttribute
{
	public ProductClass ProductClass;
	public virtual int Index { get; set; }
	public virtual string Name { get; set; }
	/// <summary>
	/// 平台配置中的计费代码(Code)
	/// </summary>
	public virtual string PayCode { get; set; }
	public virtual float Price { get; set; }
	/// <summary>
	/// 带货币符号的价格，商店返回的价格会替换它
	/// </summary>
	public virtual string FormattedPrice { get; set; }

	/// <summary>
	/// 商店中的商品ID，即计费代码
	/// </summary>
	public string ProductId
	{
		get { return PayCode; }
	}
}
