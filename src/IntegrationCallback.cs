/// <summary>
/// Callbacks from the platform integration for login and connection failures, authorization, ruby
/// balance changes, backup loads, friends and payment setup.
/// </summary>
public interface IntegrationCallback
{
    void OnLoginFailed			(string message);
    void OnConnectionFailed		(string errorMessage);
    void OnAuthorizationSuccessSaveReady();
    void OnRubiesChanged();
    void OnLoadFromBackup		();
    void OnFriendsReceived		();
    void OnPaymentSystemInit	();
}
