/*
 * Station state contract with OnEntry and OnExit hooks that bracket a change of state.
 */
namespace Rendalor.SDK.ApService
{
    internal interface IStationStatus
    {
        void OnEntry();
        void OnExit();
    }
}
