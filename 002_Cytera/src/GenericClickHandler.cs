/// <summary>
/// Called when a button widget is clicked.
/// </summary>
public delegate void GenericClickHandler();
