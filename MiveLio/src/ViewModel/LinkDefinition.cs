/*
 * Pairs a display title with the id of a navigation target.
 */
namespace MiveLio.ViewModel
{
    public class LinkDefinition
    {
        public string Title { get; set; }

        public string TargetId { get; set; }
    }
}
