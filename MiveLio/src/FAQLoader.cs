/*
 * Reads the stored FAQ file into a FaqList. Any read or parse failure is logged and yields an
 * empty FaqList instead.
 */
using System;
using System.Collections.Generic;
using MiveLio.ViewModel;

namespace MiveLio
{
    internal class FAQLoader
    {
        public FAQLoader() { }

        public FaqList LoadFromStorage()
        {
            try
            {
                ObjectSerializer serializer = new ObjectSerializer(App.Instance.Plattform.FileAccess);
                var list = serializer.Deserialize<FaqList>(Files.FAQs);
                return list;
            }
            catch (Exception e)
            {
                ExceptionHandler.Handle(e);
                return new FaqList();
            }
        }
    }

    class FaqList
    {
        public DateTime Published { get; set; }
        public List<FaqItem> Items { get; set; }

        public FaqList()
        {
            // These defaults also serve as the failure result: no items and Published at
            // DateTime.MaxValue.
            Published = DateTime.MaxValue;
            Items = new List<FaqItem>();
        }
    }
}
