/*
 * Declares the id, title and nullable publish time that sortable items expose.
 */
using System;

namespace MiveLio.ViewModel
{
    public interface ISortable
    {
        string Id { get; }

        string Title { get; }

        DateTimeOffset? Published { get; }
    }
}
