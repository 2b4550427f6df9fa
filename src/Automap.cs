/*
 * Registers the one object map the service uses, from CLZamowienie to the StanCenaZamowienie
 * contract, in AutoMapper's static configuration. AutomapServiceBehavior is a WCF service behavior
 * attribute: when the host builds its bindings, WCF calls AddBindingParameters, which runs
 * InitializeMap. That way the map exists before ProfiKlient's ZapakujStanCena calls Mapper.Map.
 * The other two behavior methods do nothing.
 */
using System;
using System.Web;
using SelroTro.MotoDB.Cls;
using ProfiBiznesWCF.Contracts;
using AutoMapper;
using System.ServiceModel.Description;
using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;

namespace ProfiBiznesWCF
{
    public class AutomapBootstrap
    {
        public static void InitializeMap()
        {
                // Reset clears the static configuration first, so each call leaves exactly this
                // one map, with three members renamed and the rest matched by name.
                AutoMapper.Mapper.Reset();
                AutoMapper.Mapper.Initialize(cfg => cfg.CreateMap<CLZamowienie, ProfiBiznesWCF.Contracts.StanCenaZamowienie>()
                .ForMember(dest => dest.Stan, opt => opt.MapFrom(src => src.StanLokalnyPH))
                .ForMember(dest => dest.StawkaVat, opt => opt.MapFrom(src => src.Vat))

                .ForMember(dest => dest.IloscZamowiona, opt => opt.MapFrom(src => src.IloscZamowionaPH))
                );


        }
    }

    public sealed class AutomapServiceBehavior : Attribute, IServiceBehavior
    {
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
                        Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
            AutomapBootstrap.InitializeMap();

        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }

}
