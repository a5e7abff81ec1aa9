namespace com.calroRix.VkUnityPlugin
{
	/// <summary>
	/// Singly linked node. A null NextElement marks the end of the chain.
	/// </summary>
	public class Conctenated<T>
	{
		public Conctenated(T element) {
			this.Element = element;
		}
		
		public T Element { get; set; }
		
		public Conctenated<T> NextElement { get; set; }
	}
}
