namespace IBM.Data.Tools.Config
{
	using System.Xml;

	/// <summary>
	/// A configuration node and the name it holds.
	/// </summary>
	public class NamedNode
	{
		public readonly XmlNode Node;
		public readonly string Name;

		/// <summary>
		/// Both values are stored as given; neither is checked.
		/// </summary>
		public NamedNode(XmlNode node, string name)
		{
			Node = node;
			Name = name;
		}
	}
}
