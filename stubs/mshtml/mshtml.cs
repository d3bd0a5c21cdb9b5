// Stands in for mshtml, the HTML document interfaces of the Internet Explorer engine: only the interfaces the program names.
namespace mshtml
{
	public interface IHTMLStyle
	{
		string border { get; set; }
	}

	public interface IHTMLElement
	{
		IHTMLStyle style { get; }
	}

	public interface IHTMLElement2
	{
		int scrollTop { get; set; }
		int scrollLeft { get; set; }
		int scrollHeight { get; }
		int scrollWidth { get; }
		int clientHeight { get; }
		int clientWidth { get; }
	}

	public interface IHTMLWindow2
	{
		void scrollBy(int x, int y);
	}

	public interface IHTMLDocument2
	{
		IHTMLElement body { get; }
		IHTMLWindow2 parentWindow { get; }
	}

	public interface IHTMLDocument4
	{
		void focus();
	}
}
