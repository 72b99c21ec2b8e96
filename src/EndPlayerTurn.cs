/// <summary>
/// Internal class with no members or body.
/// </summary>
internal class EndPlayerTurn
{
}
