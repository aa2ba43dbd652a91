/// <summary>
/// Callback given true when a yes-no dialog is answered yes.
/// </summary>
public delegate void YesNoDialogFunction(bool yes);
