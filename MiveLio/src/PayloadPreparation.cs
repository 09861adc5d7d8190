/*
 * Copies bundled files from the payload folder into app storage: the player placeholder image, the
 * FAQ file and four exercise zips. Each zip is unpacked into a folder named by its exercise id.
 * CopyFile is the single copy step and copies only when its target name is not yet stored.
 */
using System;
using System.IO;

namespace MiveLio
{
    public class PayloadPreparation
    {
        public PayloadPreparation()
        {

        }

        public void CheckAndPrepare()
        {
            CopyFile(Files.PlayerImagePlaceholder);

            CopyAndUnzip(Constants.ExIdFormula);                                                                   //Formula
            CopyAndUnzip(Constants.ExIdPhilosophy);                                                                //Philosophy
            CopyAndUnzip(Constants.ExIdIntroduction);                                                              //17c7ebf1-4949-4c54-b9fd-9f47879b42f3
            CopyAndUnzip(Constants.ExIdHandPositioning);                                                           //2ec1ddf2-9786-4a13-9463-5c147cd7a73a
        }

        public void CopyFAQ()
        {
            // The delete is needed because CopyFile skips existing files; without it the first
            // stored FAQ would never be replaced.
            App.Instance.Plattform.FileAccess.Delete(Files.FAQs, false);
            CopyFile(Files.FAQs, "");
        }

        public bool CopyFile(String payload, String extension = "")
        {
            try
            {
                IFileAccess fileAccess = App.Instance.Plattform.FileAccess;
                // Existence is checked on the bare payload name, while the copy is written to
                // payload plus extension: for payload X and '.tmp', Delivery/X becomes X.tmp.
                if (!fileAccess.FileExists(payload))
                {
                    var sourceFilename = Path.Combine(Files.PayloadFolder, payload);
                    fileAccess.CopyContent(sourceFilename, payload + extension);
                    return true;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            // False means nothing was copied, either because the name already exists or because
            // the copy failed.
            return false;
        }

        private void CopyAndUnzip(String payload)
        {
            try
            {
                var extension = ".tmp";
                var tempFilename = payload + extension;
                if (CopyFile(payload, extension))
                {
                    var compressor = new Compressor();
                    compressor.Unzip(tempFilename, payload);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }
    }
}
