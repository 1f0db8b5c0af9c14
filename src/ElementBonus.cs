/// <summary>A passive item's bonus against one element.</summary>
public class ElementBonus {

	public eElements	mElement;
	public int			mValue;

	public ElementBonus( eElements inElement, int inValue ) {
		mElement = inElement;
		mValue = inValue;
	}
}
