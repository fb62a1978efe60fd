internal class StationEngineCheck
{
}
