/*
 * Turns a status code of type ErrorsTypeAmt8000 into a Portuguese message for display, using one
 * extension method built on a single switch. The method keeps no state and reads nothing but its
 * argument. Every listed code maps to a fixed literal. Any value the switch does not list falls to
 * the default and yields "N/A", including an integer cast to the enum that matches no case.
 */
namespace Amt2k.Protocol.Models
{
	/// <summary>
	/// Static and non-nested, as C# requires for a class that declares extension methods.
	/// </summary>
	public static class ErrorsNameAmt8000
	{
		/// <summary>
		/// Called as code.GiveMeTheName(). The argument is an enum value type, so it cannot be null
		/// and there is no null path. Each branch, default included, assigns a non-empty literal
		/// before the single return, so the result is never null or empty.
		/// </summary>
		public static string GiveMeTheName(this ErrorsTypeAmt8000 key)
		{
			// Every branch below overwrites this, so the initial value never reaches the caller.
			string s = string.Empty;

			// Matching is by exact value. A value with no case of its own, whatever its number,
			// ends at the default branch rather than at a nearby code.
			switch (key)
			{
				// The success status is mapped as well, so callers can pass any reply status
				// through here, not only failures.
				case ErrorsTypeAmt8000.MENSAGEM_OK:
					s = "Mensagem Ok";
					break;
				case ErrorsTypeAmt8000.ERRO_CHECKSUM:
					s = "Checksum inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_NUMERO_BYTES_MENSAGEM:
					s = "Número de bytes da mensagem inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_NUMERO_BYTES_PARAMETRO:
					s = "Número de bytes do parâmetro inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_PARAMETRO_INEXISTENTE:
					s = "Parâmetro inexistente";
					break;
				case ErrorsTypeAmt8000.ERRO_INDICE_PARAMETRO:
					s = "Índice do parâmetro inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_VALOR_MAXIMO:
					s = "Valor acima do máximo permitido";
					break;
				case ErrorsTypeAmt8000.ERRO_VALOR_MINIMO:
					s = "Valor abaixo do mínimo permitido";
					break;
				case ErrorsTypeAmt8000.ERRO_QUANTIDADE_CAMPOS:
					s = "Quantidade de campos inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_NIBBLE_0_9:
					s = "Permitido somente valores de 0 a 9";
					break;
				// The ranges in these texts are decimal: the 1_A case says 1 to 10 and the 1_F
				// cases say 1 to 15.
				case ErrorsTypeAmt8000.ERRO_NIBBLE_1_A:
					s = "Permitido somente valores de 1 a 10";
					break;
				case ErrorsTypeAmt8000.ERRO_NIBBLE_1_F:
					s = "Permitido somente valores de 1 a 15";
					break;
				// Returns exactly the same text as ERRO_NIBBLE_1_F, so the message alone cannot
				// tell the two codes apart; compare the enum value when the difference matters.
				case ErrorsTypeAmt8000.ERRO_NIBBLE_1_F_EX_B_C:
					s = "Permitido somente valores de 1 a 15";
					break;
				case ErrorsTypeAmt8000.ERRO_ASCII:
					s = "Caracter inválido";
					break;
				// The date and time codes from here to ERRO_SEGUNDO_INVALIDO each name one field,
				// so a caller can point the user at the field that was rejected.
				case ErrorsTypeAmt8000.ERRO_29_FEVEREIRO:
					s = "Dia 29 de fevereiro inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_DIA_INVALIDO:
					s = "Dia inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_MES_INVALIDO:
					s = "Mês inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_ANO_INVALIDO:
					s = "Ano inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_HORA_INVALIDA:
					s = "Hora inválida";
					break;
				case ErrorsTypeAmt8000.ERRO_MINUTO_INVALIDO:
					s = "Minuto inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_SEGUNDO_INVALIDO:
					s = "Segundo inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_TIPO_DE_COMANDO_INVALIDO:
					s = "Tipo de comando inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_TECLA_ESPECIAL:
					s = "Erro tecla especial";
					break;
				case ErrorsTypeAmt8000.ERRO_NUMERO_DIGITOS:
					s = "Quantidade de dígitos inválida";
					break;
				case ErrorsTypeAmt8000.ERRO_NUMERO_DIGITOS_SENHA:
					s = "Quantidade de dígitos da senha inválida";
					break;
				case ErrorsTypeAmt8000.ERRO_SENHA_INCORRETA:
					s = "Senha incorreta";
					break;
				case ErrorsTypeAmt8000.ERRO_PARTICAO_INEXISTENTE:
					s = "Partição inexistente";
					break;
				case ErrorsTypeAmt8000.ERRO_USUARIO_SEM_PERMISSAO_NA_PARTICAO:
					s = "Usuário sem permissão na partição";
					break;
				case ErrorsTypeAmt8000.ERRO_SEM_PERMISSAO_PROGRAMAR:
					s = "Usuário sem permissão para programar";
					break;
				case ErrorsTypeAmt8000.ERRO_BUFFER_RECEPCAO_CHEIO:
					s = "Buffer de recepção cheio";
					break;
				case ErrorsTypeAmt8000.ERRO_SEM_PERMISSAO_DESARMAR:
					s = "Usuário sem permissão para desarmar";
					break;
				case ErrorsTypeAmt8000.ERRO_NECESSARIA_AUTENTICACAO:
					s = "Autenticação necessária";
					break;
				case ErrorsTypeAmt8000.ERRO_PARTICAO_SEM_ZONAS_HABILITADAS:
					s = "Partição sem zonas habilitadas";
					break;
				case ErrorsTypeAmt8000.ERRO_SEM_PERMISSAO_PARA_O_COMANDO:
					s = "Usuário sem permissão para executar o comando";
					break;
				case ErrorsTypeAmt8000.ERRO_USUARIO_SEM_PARTICOES_DEFINIDAS:
					s = "Usuário sem partições definidas";
					break;
				case ErrorsTypeAmt8000.ERRO_EVENTO_SEM_FOTO_ASSOCIADA:
					s = "Evento sem foro associada";
					break;
				case ErrorsTypeAmt8000.ERRO_INDICE_FOTO_INVALIDO:
					s = "Índice de foto inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_FRAGMENTO_FOTO_INVALIDO:
					s = "Fragmento de foto inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_SISTEMA_NAO_PARTICIONADO:
					s = "Sistema não particionado";
					break;
				case ErrorsTypeAmt8000.ERRO_ZONAS_ABERTAS:
					s = "Zonas abertas";
					break;
				// This is the only text here that asks the user to try again later, because it
				// reports a recording that has not finished rather than a refused request.
				case ErrorsTypeAmt8000.ERRO_GRAVANDO_FOTO:
					s = "Gravação da foto ainda não finalizada, tente novamente mais tarde";
					break;
				case ErrorsTypeAmt8000.ERRO_ACESSO_MOBILE_DESABILITADO:
					s = "O acesso mobile estáa desabilitado";
					break;
				case ErrorsTypeAmt8000.ERRO_OPERACAO_NAO_PERMITIDA:
					s = "Operação não permitida";
					break;
				case ErrorsTypeAmt8000.ERRO_MEM_RF_VAZIA:
					s = "Memória RF vazia";
					break;
				case ErrorsTypeAmt8000.ERRO_MEM_RF_OCUPADA:
					s = "Memória RF ocupada";
					break;
				case ErrorsTypeAmt8000.ERRO_SENHA_REPETIDA:
					s = "Senha repetida";
					break;
				case ErrorsTypeAmt8000.ERRO_FALHA_ATIVACAO_DESATIVACAO:
					s = "Falha na ativação/desativação";
					break;
				case ErrorsTypeAmt8000.ERRO_SEM_PERMISSAO_ARME_STAY:
					s = "Usuário sem permissão para arme stay";
					break;
				case ErrorsTypeAmt8000.ERRO_DESATIVE_A_CENTRAL:
					s = "Erro ao desativar a central";
					break;
				case ErrorsTypeAmt8000.ERRO_RESET_BLOQUEADO:
					s = "Reset bloqueado";
					break;
				case ErrorsTypeAmt8000.ERRO_COMANDO_INVALIDO:
					s = "Comando inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_MENSAGEM_PARA_OUTRO_DISPOSITIVO:
					s = "Erro ao enviar mensagem para outro dispositivo";
					break;
				case ErrorsTypeAmt8000.ERRO_TECLADO_BLOQUEADO:
					s = "Teclado bloqueado";
					break;
				case ErrorsTypeAmt8000.ERRO_RECEBIMENTO_FOTO_FALHOU:
					s = "Recebimento de foto falhou";
					break;
				case ErrorsTypeAmt8000.ERRO_NAO_CONECTADO_AO_SERVIDOR:
					s = "Não conectado ao servidor";
					break;
				case ErrorsTypeAmt8000.ERRO_TECLADO_SEM_PERMISSAO:
					s = "Teclado sem permissão";
					break;
				case ErrorsTypeAmt8000.ERRO_PARTICAO_SEM_ZONAS_STAY:
					s = "Partição sem zonas stay";
					break;
				case ErrorsTypeAmt8000.ERRO_SEM_PERNISSAO_BYPASS:
					s = "Sem permissão para bypass";
					break;
				case ErrorsTypeAmt8000.ERRO_FIRMWARE_CORROMPIDO:
					s = "Firmware corrmpido";
					break;
				case ErrorsTypeAmt8000.ERRO_FALHA_DOWNLOAD_FIRMWARE:
					s = "Falha no download do firmware";
					break;
				// The texts of this code, SUCESSO_NO_DOWNLOAD and OPERACAO_CANCELADA report an
				// outcome rather than a failure, so not every non-OK code that passes through here
				// reads as an error.
				case ErrorsTypeAmt8000.ERRO_FIRMWARE_ATUALIZADO:
					s = "Firmware atualizado";
					break;
				case ErrorsTypeAmt8000.ERRO_ETH_WIFI_NAO_CONECTADO:
					s = "Ethernet ou Wifi não conectado";
					break;
				case ErrorsTypeAmt8000.SUCESSO_NO_DOWNLOAD:
					s = "Sucesso no download";
					break;
				case ErrorsTypeAmt8000.OPERACAO_CANCELADA:
					s = "Operação cancelada";
					break;
				// Same text as ERRO_COMANDO_INVALIDO; only the enum value tells the two apart.
				case ErrorsTypeAmt8000.MSG_ERRO_COMANDO_INVALIDO:
					s = "Comando inválido";
					break;
				case ErrorsTypeAmt8000.ERRO_CENTRAL_SEM_ZONAS_HABILITADAS:
					s = "Central sem zonas habilitadas";
					break;
				// The SF codes that follow concern wireless devices, as their texts say: read
				// timeout, a device already enrolled, full memory, and an occupied or empty
				// position.
				case ErrorsTypeAmt8000.ERRO_TIMEOUT_LEITURA_DISP_SF:
					s = "Timeout de leitura do dispositivo sem fio";
					break;
				case ErrorsTypeAmt8000.ERRO_DISP_SF_JA_CADASTRADO:
					s = "Dispositivo sem fio já cadastrado";
					break;
				case ErrorsTypeAmt8000.ERRO_MEMORIA_DISP_SF_CHEIA:
					s = "Memória de dispositivos sem fio cheia";
					break;
				case ErrorsTypeAmt8000.ERRO_POSICAO_DISP_SF_OCUPADA:
					s = "Já possui outro dispositivo sem fio cadastrado nessa posição";
					break;
				case ErrorsTypeAmt8000.ERRO_NENHUM_DISP_SF_NA_POSICAO:
					s = "Não possui nenhum dispositivo sem na posição selecionada";
					break;
				// These three texts describe a panel state that blocks the operation, so the same
				// request may succeed once that state changes.
				case ErrorsTypeAmt8000.ERRO_CENTRAL_ATIVADA:
					s = "Não é possível realizar a operação com a central ativada";
					break;
				case ErrorsTypeAmt8000.ERRO_SIRENE_DISPARADA:
					s = "Não é possível realizar a operação com a sirene disparada";
					break;
				case ErrorsTypeAmt8000.ERRO_SOMENTE_NA_BATERIA:
					s = "Não é possível realizar a operação com a central somente na bateria";
					break;
				case ErrorsTypeAmt8000.ERRO_FALHA_ATUALIZACAO:
					s = "Ocorreu algum erro na atualização";
					break;
				// Catches every value without a case, including raw integers cast to the enum. A
				// code added to ErrorsTypeAmt8000 needs its own case here, or it shows as N/A.
				default:
					s = "N/A";
					break;
			}

			return s;
		}
	}
}
