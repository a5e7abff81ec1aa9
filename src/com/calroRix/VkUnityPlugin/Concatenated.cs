/*
 * A singly linked node that holds one element; NextElement stays null until something sets it.
 */
namespace com.calroRix.VkUnityPlugin
{
	public class Concatenated<T>
	{
		public Concatenated(T element) {
			this.Element = element;
		}
		
		public T Element { get; set; }
		
		public Concatenated<T> NextElement { get; set; }
	}
}
