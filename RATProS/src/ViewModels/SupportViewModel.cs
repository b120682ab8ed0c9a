/*
 * Supplies support links on top of SupportViewModelBase, which receives the URL launcher
 * (ZalvazoUrlLauncher unless another is passed in). Each link property appends a fixed path
 * segment to the SupportBaseUrl resource and builds the string anew on every read; for example
 * ProgManualUri is the base URL followed directly by "progmanual". No separator is inserted, so
 * the resource value must already end with one.
 */
using System;
using Zalvazo.Branding.Mainstream.Services.UrlLauncher;
using Zalvazo.Branding.Mainstream.ViewModels;

namespace RATProS.ViewModels
{
  public class SupportViewModel : SupportViewModelBase
  {
    public SupportViewModel()
      : base( new ZalvazoUrlLauncher() )
    {
    }

    /// <summary>
    /// Any IUrlLauncher can be supplied in place of ZalvazoUrlLauncher.
    /// </summary>
    public SupportViewModel( IUrlLauncher launcher )
      : base( launcher )
    {
    }

    public String ProgManualUri
    {
      get { return Properties.Resources.SupportBaseUrl + "progmanual"; }
    }

    public String QsgSupportUri
    {
      get { return Properties.Resources.SupportBaseUrl + "qsg"; }
    }

    public String SoftwareSupportUri
    {
      get { return Properties.Resources.SupportBaseUrl + "software"; }
    }

    public String ProfilesSupportUri
    {
      get { return Properties.Resources.SupportBaseUrl + "profiles"; }
    }

    public String KnowledgebaseSupportUri
    {
      get { return Properties.Resources.SupportBaseUrl + "knowledgebase"; }
    }

    public String TicketSupportUri
    {
      get { return Properties.Resources.SupportBaseUrl + "ticket"; }
    }

    public String ContactSupportUri
    {
      get { return Properties.Resources.SupportBaseUrl + "contact"; }
    }
  }
}
