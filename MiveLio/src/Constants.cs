/*
 * Exercise ids compared with Exercise.Id. Sleep stories suppress AudioEngine's PlayCompleted, four
 * ids are bundled and unzipped by PayloadPreparation, and two get fixed download addresses in
 * ExerciseLoader.
 */
namespace MiveLio
{
    public class Constants
    {
        public const string ExIdIntroduction = "17c7ebf1-4949-4c54-b9fd-9f47879b42f3";
        public const string ExIdHandPositioning = "2ec1ddf2-9786-4a13-9463-5c147cd7a73a";
        public const string ExIdPhilosophy = "dc3c06a3-0fac-4783-824e-aa9ccaaf3b7e";
        public const string ExIdFormula = "cb7535f7-45b5-42cc-a802-6938e9653f13";
        public const string ExId24Minutes = "21913b77-4d60-4186-97ae-c87c7cf4ad1e";
        public const string ExIdFFlash = "5d5dd92b-29f4-4724-b605-e12b7de4c0fb";
        public const string ExIdSleepStories = "05ef4f61-1533-4c57-8bcd-97923a7648cc";
        public const string ExIdZenStories = "f3cd2d3a-ad83-4954-8913-3c8713b262ff";
    }
}
