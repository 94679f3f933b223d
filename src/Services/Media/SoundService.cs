namespace com.minera.Mvvm.Services.Media
{
    public class SoundService
    {
        /// <summary>
        /// The sound ids that ISoundPlayerService.PlaySound(int) takes.
        /// </summary>
        public static class TypeOfSound
        {
            public const int Right = 1;
            public const int Wrong = 2;
        }
    }
}
