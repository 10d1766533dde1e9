namespace Welrinor.Dalmelix.API.Clients
{
    /// <summary>
    /// The player's login at the backend: the identity that the tourney knows the player by.
    /// </summary>
    public class DalmelixLogin : WelrinorSingleton<DalmelixLogin>
    {
        public string CognitoId
        {
            get { return WelrinorSingleton<Dalmelix>.Instance.UserId; }
        }
    }
}
